/*
 * Shakes its object sideways shake_count times, reversing direction each step and waiting
 * shake_delay between steps, then invokes on_play_done.
 */
using UnityEngine;
using System.Collections;

public class SimpleShake : MonoBehaviour {

	public delegate void OnPlayDone();
	public OnPlayDone on_play_done;
	public bool play_on_awake = false;
	public int shake_count = 10;
	public float shake_width = 0.1f;
	public float shake_delay = 0.03f;

	int curr_shake_dir = 1;
	
	void Start () {
		if (play_on_awake) {
			StartCoroutine(_Play ());
		}
	}
	
	public void Play() {
		StartCoroutine(_Play ());	
	}
	
	public IEnumerator _Play() {
		for (int i = 0; i < shake_count; i++) {
			Vector3 vec = Vector3.right*curr_shake_dir*shake_width;
			transform.Translate(vec);
			
			// Direction persists across plays. An even count ends where it started, while an odd
			// count ends offset by shake_width and the next play starts in the other direction.
			curr_shake_dir *= -1;

			yield return new WaitForSeconds(shake_delay);
		}
		
		if (on_play_done != null) {
			on_play_done();	
		}
	}
}
