/*
 * Handles a tk2d UI button click by doing one action, checked in this order: swap back to the
 * scene in KpLevelLoader.prev_scene_name, load link_scene_name, hide close_button_window, or show
 * open_button_window. It then plays sound_name through the tagged music player if sound_name is
 * non-empty.
 */
using UnityEngine;

public class KpButton : MonoBehaviour {
	public static string prev_scene_name;
	
	public tk2dTextMesh button_name;
	public string link_scene_name = string.Empty;
	public string sound_name = "button";
	
	public bool is_back_button = false;

	public GameObject close_button_window = null;
	public GameObject open_button_window = null;

	tk2dUIItem	 	button;
	KpMusicPlayer	music_player;
	
	void Awake () {
		button = GetComponent<tk2dUIItem>();
		// Needs an object tagged MUSIC_PLAYER that has a KpMusicPlayer. Awake runs before
		// OnEnable, so button is already set when the click handler is attached.
		music_player = GameObject.FindWithTag("MUSIC_PLAYER").GetComponent<KpMusicPlayer>();
	}
	
	void OnEnable () {
		button.OnClickUIItem += OnButtonClick;
	}
	
	void OnDisable () {
		button.OnClickUIItem -= OnButtonClick;
	}
	
	public void SetButtonName(string name) {
		button_name.text = name;
		button_name.Commit();
	}
	
	void OnButtonClick(tk2dUIItem clicked_item)	{
		if (is_back_button)	{
			string prev = KpLevelLoader.prev_scene_name;
			// Stores the current scene before loading prev, so pressing back again returns here.
			KpLevelLoader.prev_scene_name = Application.loadedLevelName;
			Application.LoadLevel(prev);
		} else if (link_scene_name.Length > 0) {
			KpLevelLoader.prev_scene_name = Application.loadedLevelName;
			Application.LoadLevel(link_scene_name);
		} else if (close_button_window != null) {
			close_button_window.SetActive(false);
		} else if (open_button_window != null) {
			open_button_window.SetActive (true);
		}

		if (sound_name.Length > 0) {
			music_player.PlaySound (sound_name);	
		}
	}
}
