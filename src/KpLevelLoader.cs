/*
 * Loads scenes while showing a loading indicator. It records the scene being left in the static
 * prev_scene_name, which KpButton also reads and writes.
 */
using UnityEngine;

public class KpLevelLoader : MonoBehaviour {
	public static string prev_scene_name = "ShopScene";
	
	public GameObject loading_indicator;
	
	void Awake () {
		loading_indicator.SetActive(false);
	}
	
	public void LoadLevel(string scene_name) {
		loading_indicator.SetActive(true);
		prev_scene_name = Application.loadedLevelName;
		Application.LoadLevel(scene_name);
	}
	
	public void LoadBackLevel() {
		LoadLevel(KpLevelLoader.prev_scene_name);
	}
}
