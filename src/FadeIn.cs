/*
 * Fades a tk2d sprite's alpha from 0 to 1 by addAlpha each frame. It then forces full opacity and
 * calls the optional callback set through SetCallback.
 */
using UnityEngine;
using System.Collections;

public class FadeIn : MonoBehaviour {
	
	public bool playOnAwake = true;
	public float addAlpha = 0.007f;
	
	private Callback callback;
	
	void Start () {
		if(playOnAwake) Play();
	}

	public delegate void Callback();
	
	public void Play () {
		StartCoroutine(PlayProc());
	}
	
	IEnumerator PlayProc() {
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		
		float alpha = 0;
		// At 0.007 per frame, the fade lasts about 143 frames.
		while(alpha < 1) {
			Color new_color = sprite.color;
			new_color.a = alpha;
			sprite.color = new_color;

			yield return null;
			
			alpha += addAlpha;
		}
		Color full_color = sprite.color;
		full_color.a = 1;
		sprite.color = full_color;
		if(callback != null) callback();
	}
	
	public void SetCallback (Callback call) {
		callback = call;
	}
	
}
