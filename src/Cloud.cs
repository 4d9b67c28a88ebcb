/*
 * Scrolls a sprite rightward at a fixed speed. Once its left edge reaches end, it jumps back so
 * its right edge sits at start, and the cycle repeats.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	float widht;
	public float speed = 0.5f;
	public float start = -4.709163f;
	public float end = 4.635722f;

	void Start () {
		widht = GetComponent<Renderer>().bounds.max.x - GetComponent<Renderer>().bounds.min.x ;
	}

	void Update () {

		if(GetComponent<Renderer>().bounds.min.x < end) transform.Translate(Vector3.right*speed*Time.deltaTime);
		else  {
			// Subtracting the measured width places the whole sprite left of start before it
			// scrolls back in.
			float x = start - widht;
			float y = transform.position.y;
			float z = transform.position.z;
			transform.position = new Vector3(x,y,z);

		}

	}
	

}
