/*
 * Drives a bar whose fill object's x scale is curr/max, optionally animated, and a "curr/max"
 * label with rounded numbers.
 */
using UnityEngine;
using System.Collections;

public class KpProgressBar : MonoBehaviour {
	public GameObject fill;
	public tk2dTextMesh text;

	public void Set (float curr, float max, bool animate) {
		SetValue(curr, max, animate);
		SetText(Mathf.RoundToInt(curr) + "/" + Mathf.RoundToInt(max));
	}

	public void SetValue (float curr, float max, bool animate) {
		// The rate is clamped to 0..1, and a max of zero or less gives 0. For example, 15 of 10
		// gives 1.
		float rate = max > 0 ? System.Math.Min(1f, System.Math.Max(0f, curr / max)) : 0;
		StopAllCoroutines();
		if(animate && gameObject.activeInHierarchy) StartCoroutine(_Fill(rate));
		else SetFill(rate);
	}

	public void SetText (string str) {
		text.text = str;
		text.Commit();
	}

	IEnumerator _Fill (float rate) {
		float from = fill.transform.localScale.x;
		// t grows by twice the frame time, so the fill takes about half a second. The final
		// SetFill lands it exactly on the rate.
		for(float t=0; t<1; t+=Time.deltaTime*2) {
			SetFill(from + (rate - from) * t);
			yield return null;
		}
		SetFill(rate);
	}

	void SetFill (float rate) {
		Vector3 scale = fill.transform.localScale;
		scale.x = rate;
		fill.transform.localScale = scale;
	}
}
