/*
 * Moves its object one fixed step per frame along each axis with a non-zero direction until it
 * reaches endX and endY, then calls the optional callback once.
 */
using UnityEngine;
using System.Collections;

public class MoveTo : MonoBehaviour {

	public delegate void Callback();
	public int dirX = 1;
	public int dirY = 0;
	
	public float speedX = 1.0f;
	public float speedY = 1.0f;
	
	public float endX = 10f;
	public float endY = 10f;
	
	public bool playOnAwake = true;
	
	Callback callback;
	
	// Use this for initialization
	void Start () {
		if (playOnAwake) {
			Play ();	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Play () {
		StartCoroutine(PlayProc ());
	}
	
	IEnumerator PlayProc () {
		bool loop = true;
		
		// Each pass sets loop only if some axis still moved, so the coroutine ends on the first
		// frame where no axis falls short of its target. Steps are per frame, not scaled by time,
		// so the last step can carry past the end value.
		while (loop) {
			loop = false;
			
			if (dirX > 0) {
				if (transform.position.x < endX) {
					transform.Translate(Vector3.right*speedX);
					loop = true;
				}
			}
			if (dirX < 0) {
				if (transform.position.x > endX) {
					transform.Translate(Vector3.left*speedX);
					loop = true;
				}
			}
			
			if (dirY > 0) {
				if (transform.position.y < endY) {
					transform.Translate(Vector3.up*speedY);
					loop = true;
				}
			}
			if (dirY < 0) {
				if (transform.position.y > endY) {
					transform.Translate(Vector3.down*speedY);
					loop = true;
				}
			}

			yield return null;
		}
		
		if (callback != null) {
			callback();
		}
	}
	
	public void SetCallback(Callback call) {
		callback = call;
	}
}
