/*
 * Enables the renderer and fades a tk2dSprite's alpha from 1 to 0 by del_alpha each frame, then
 * invokes on_play_done. Play starts the fade as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SimpleFadeOut : MonoBehaviour {

	public delegate void OnPlayDone();
	public OnPlayDone on_play_done;
	public bool play_on_awake = false;
	public float del_alpha = 0.007f;

	// Use this for initialization
	void Start () {
		if (play_on_awake) {
			Play ();	
		}
	}
	
	public void Play () {
		StartCoroutine(_Play ());	
	}
	
	IEnumerator _Play () {
		GetComponent<Renderer>().enabled = true;
		
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		float alpha = 1f;
		
		while (alpha > 0f) {
			Color col = sprite.color;
			col.a = alpha;
			sprite.color = col;
			
			yield return null;

			alpha -= del_alpha;
		}
		
		// The last value applied in the loop is still above 0, so the final alpha of 0 is set
		// here.
		Color color = sprite.color;
		color.a = 0f;
		sprite.color = color;
		
		if (on_play_done != null) {
			on_play_done();	
		}
	}
}
