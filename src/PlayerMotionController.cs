/*
 * Adds a Blinkable aimed at this object, starts its 0.8-second Play and deactivates the object 0.9
 * seconds after the start.
 */
using UnityEngine;
using System.Collections;

public class PlayerMotionController : MonoBehaviour
{
	public void PlayLose()
	{
		StartCoroutine(_PlayLose());
	}

	IEnumerator _PlayLose()
	{
		Blinkable blinkable = gameObject.AddComponent<Blinkable>();
		blinkable.renderer_object = gameObject;
		StartCoroutine(blinkable.Play(0.8f));
		yield return new WaitForSeconds(0.9f);
		gameObject.SetActive(false);
	}
}
