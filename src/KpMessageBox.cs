/*
 * Fills a tk2d dialog with a title and a message and reports OK or No clicks. The message is shown
 * at once or typed one character at a time. Every show path first runs Open, which activates the
 * box, stops a running typewriter and sets the title if one is given. A click hides the box before
 * its callback runs, except on OK when do_not_hide_on_ok is set.
 */
using UnityEngine;
using System.Collections;

public class KpMessageBox : MonoBehaviour {
	public delegate void OnOk();
	public delegate void OnNo();
	public OnOk on_ok;
	public OnNo on_no;
	public bool do_not_hide_on_ok;

	public tk2dTextMesh title_text;
	public tk2dTextMesh msg_text;
	public tk2dUIItem ok_button;
	public tk2dUIItem no_button;
	public float type_second = 0.03f;

	void OnEnable () {
		if(ok_button != null) ok_button.OnClickUIItem += OnButtonClick;
		if(no_button != null) no_button.OnClickUIItem += OnButtonClick;
	}

	void OnDisable () {
		if(ok_button != null) ok_button.OnClickUIItem -= OnButtonClick;
		if(no_button != null) no_button.OnClickUIItem -= OnButtonClick;
	}

	/// <summary>
	/// Any item other than ok_button, including no_button, takes the No path.
	/// </summary>
	void OnButtonClick (tk2dUIItem item) {
		if(item == ok_button) {
			if(!do_not_hide_on_ok) gameObject.SetActive(false);
			if(on_ok != null) on_ok();
		}
		else {
			gameObject.SetActive(false);
			if(on_no != null) on_no();
		}
	}

	public static void Show (KpMessageBox box, string title, string msg) {
		// Passing null clears any OK callback left on the box by an earlier call.
		Show(box, title, msg, null);
	}

	public static void Show (KpMessageBox box, string title, string msg, OnOk on_ok) {
		box.on_ok = on_ok;
		box.Show(title, msg);
	}

	public void Show (string msg) {
		Show(null, msg);
	}

	public void Show (string title, string msg) {
		Open(title);
		SetText(msg);
	}

	public void PlayTypeWriter (string msg) {
		PlayTypeWriter(null, msg);
	}

	public void PlayTypeWriter (string title, string msg) {
		Open(title);
		// Coroutines can't run on an inactive object, so when a parent keeps the box hidden the
		// whole text is set at once.
		if(gameObject.activeInHierarchy) StartCoroutine(_TypeWriter(msg));
		else SetText(msg);
	}

	void Open (string title) {
		gameObject.SetActive(true);
		StopAllCoroutines();
		if(title != null && title_text != null) {
			title_text.text = title;
			title_text.Commit();
		}
	}

	void SetText (string msg) {
		msg_text.text = msg.Replace('`', '\n');
		msg_text.Commit();
	}

	IEnumerator _TypeWriter (string msg) {
		// For "Hi" the box shows "H" and then "Hi", waiting type_second after each step.
		for(int i=1; i<=msg.Length; i++) {
			SetText(msg.Substring(0, i));
			yield return new WaitForSeconds(type_second);
		}
	}
}
