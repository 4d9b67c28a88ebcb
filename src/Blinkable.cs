/*
 * Makes a target object's renderer flicker for a set time, optionally starting on Start. Update
 * keeps adding frame time to a clock, and the Play coroutine compares that clock with the moment
 * it began.
 */
using UnityEngine;
using System.Collections;

public class Blinkable : MonoBehaviour {

	public bool play_on_awake;
	public GameObject renderer_object;
	private float start_time;
	private float delta_time;
	public float delay = 0.1f;
	public float duration = 0.5f;

	private bool is_obj_active = true;

	void Start () {
		if(play_on_awake) StartCoroutine(Play (0));
	}
	
	void Update () {
		delta_time += Time.deltaTime;
	}

	public IEnumerator Play (float custom_duration = 0) {
		if(custom_duration > 0f) duration = custom_duration; 

		start_time = Time.time;
		delta_time = start_time;

		// Elapsed time comes from Update's summed frame deltas. With delay 0.1 and duration 0.5,
		// the renderer toggles about five times and then is left enabled.
		while(delta_time - start_time < duration) {
			is_obj_active = !is_obj_active;
			renderer_object.GetComponent<Renderer>().enabled = is_obj_active;
			yield return new WaitForSeconds(delay);
		}

		renderer_object.GetComponent<Renderer>().enabled = true;
	}
}
