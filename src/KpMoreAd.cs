/*
 * Each time the object is enabled, picks one app entry at random and fills the name, description
 * and sprite from its localization IDs. A click opens that entry's market URL.
 */
using UnityEngine;

public class KpMoreAd : MonoBehaviour {

	[System.Serializable]
	public class AppInfo {
		public string appNameLocalizationID;
		public string descLocalizationID;
		public string marketUrl;
		public string appImageSpriteName;
	}

	public tk2dTextMesh appName;
	public tk2dTextMesh appDesc;
	public tk2dBaseSprite appImage;
	public tk2dUIItem button;

	public AppInfo[] appInformations;

	private AppInfo currApp;
	// Use this for initialization
	void OnEnable () {
		button.OnClick += OnClick;

		// The int overload of Random.Range excludes its maximum, so the index fits the array;
		// appInformations needs at least one entry.
		int randomIndex = Random.Range(0, appInformations.Length);
		currApp = appInformations[randomIndex];

		appName.text = Language.Get (currApp.appNameLocalizationID);
		appDesc.text = Language.Get (currApp.descLocalizationID);
		appImage.SetSprite (currApp.appImageSpriteName);
	}

	void OnDisable () {
		button.OnClick -= OnClick;
	}

	void OnClick() {
		Application.OpenURL (currApp.marketUrl);
	}

}
