/*
 * Bobs its object up by move steps of speed and back down, one step per frame, until Stop is
 * called. With the defaults, each cycle covers 0.03 units and takes 60 frames.
 */
using UnityEngine;
using System.Collections;

public class SimpleFloat : MonoBehaviour {

	public bool play_on_awake = true;
	public int move = 30;
	public float speed = 0.001f;
		
	bool play = true;
	int dir = 1;
	int currPos;

	void Start () {
		if (play_on_awake) {
			StartCoroutine(Play());
		}
	}
	
	public IEnumerator Play () {
		play = true;
		
		while (play) {		
			if (currPos >= move)
				dir = -1;
			
			if (currPos <= 0)
				dir = 1;
			
			currPos += dir;
			transform.Translate(Vector3.up*dir*speed);
			
			yield return null;
		}
	}
	
	public void Stop () {
		play = false;
	}
}
