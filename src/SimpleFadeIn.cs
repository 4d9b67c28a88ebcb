/*
 * Fades a tk2dSprite's alpha from 0 to 1 by del_alpha each frame, then invokes on_play_done.
 */
using UnityEngine;
using System.Collections;

public class SimpleFadeIn : MonoBehaviour {
	
	public delegate void OnPlayDone();
	public OnPlayDone on_play_done;
	public bool play_on_awake = true;
	public float del_alpha = 0.007f;

	void Start () {
		if (play_on_awake) {
			StartCoroutine(Play ());
		}
	}
	
	public IEnumerator Play() {		
		
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		float alpha = 0f;
		// With 0.007 the loop runs 143 frames, after which alpha is set to exactly 1. A del_alpha
		// of zero or less never ends the loop.
		while (alpha < 1f) {
			Color col = sprite.color;
			col.a = alpha;
			sprite.color = col;
			
			yield return null;
	
			alpha += del_alpha;
		}
		
		Color color = sprite.color;
		color.a = 1f;
		sprite.color = color;
		
		if (on_play_done != null) {
			on_play_done();
		}
	}
}
