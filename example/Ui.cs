/*
 * Builders for the widgets the scenes and prefabs share. MessageBox is the base that TextBox and
 * QuitBox build on, and ProgressBar is reused inside MonsterSlot. InfoBar and NaviBar tag their
 * roots so that other code can find them.
 */
using UnityEngine;

// Shared UI pieces of the scenes and prefabs.
public static partial class Ui
{
	public static KpMessageBox MessageBox(string name, GameObject parent, bool yes_no = false)
	{
		// Each box is 4x2 and centred on its parent. With yes_no its OK button reads "Yes" and a
		// "No" button is added. The box starts inactive.
		var box = Make.Add<KpMessageBox>(name, parent, 0, 0, 4, 2);
		box.title_text = Make.Text(name + "_title", box.gameObject);
		box.msg_text = Make.Text(name + "_msg", box.gameObject);
		box.ok_button = Make.Button(name + "_ok", box.gameObject, yes_no ? "Yes" : "OK", 1, 0.5f);
		if (yes_no) box.no_button = Make.Button(name + "_no", box.gameObject, "No", 1, 0.5f);
		box.gameObject.SetActive(false);
		return box;
	}

	public static KpProgressBar ProgressBar(string name, GameObject parent)
	{
		var text = Make.Text(name, parent);
		// The bar's root is the text object itself, with a 2x0.2 fill object as its child.
		var bar = text.gameObject.AddComponent<KpProgressBar>();
		bar.text = text;
		bar.fill = Make.Obj(name + "_fill", text.gameObject, 0, 0, 2, 0.2f);
		return bar;
	}

	public static MonsterSlot MonsterSlot(string name, GameObject parent)
	{
		// The slot's root is a tk2dUIItem, so the whole slot can be clicked; its selected mark
		// starts hidden.
		GameObject go = Make.Add<tk2dUIItem>(name, parent, 0, 0, 1, 1).gameObject;
		var slot = go.AddComponent<MonsterSlot>();
		slot.slot = go.AddComponent<KpSlot>();
		slot.slot.clicked_mark = Make.Sprite("selected", go, "slot_selected").gameObject;
		slot.slot.clicked_mark.SetActive(false);
		slot.name_text = Make.Text(name + "_name", go);
		slot.hp_bar = ProgressBar(name + "_hp", go);
		return slot;
	}

	public static GlobalInformationBar InfoBar()
	{
		var bar = Make.Add<GlobalInformationBar>("info_bar");
		// GlobalNavigationBar looks up this tag to hand the info bar to each bag it opens.
		bar.tag = "GIB";
		bar.gold_text = Make.Text("gold", bar.gameObject);
		bar.gem_text = Make.Text("gem", bar.gameObject);
		bar.stamina_text = Make.Text("stamina", bar.gameObject);
		bar.stamina_time_text = Make.Text("stamina_time", bar.gameObject);
		return bar;
	}

	public static GlobalNavigationBar NaviBar(Bag bag_prefab)
	{
		var bar = Make.Add<GlobalNavigationBar>("navi_bar");
		bar.tag = "GNB";
		// Home, Map and Shop each name the scene they load. The bag button names no scene, and its
		// clicks are handled by the navigation bar using bag_prefab.
		Make.KpButton("home", bar.gameObject, "Home", "AgitScene");
		Make.KpButton("map", bar.gameObject, "Map", "MapScene");
		Make.KpButton("shop", bar.gameObject, "Shop", "ShopScene");
		bar.bag_button = Make.KpButton("bag", bar.gameObject, "Bag").GetComponent<tk2dUIItem>();
		bar.bag_prefab = bag_prefab;
		return bar;
	}

	// a box that only shows text
	public static KpMessageBox TextBox(string name, GameObject parent)
	{
		var box = MessageBox(name, parent);
		// The box stays inactive from MessageBox; only the OK button is hidden on top of that.
		box.ok_button.gameObject.SetActive(false);
		return box;
	}
}

public static partial class Prefabs
{
	public static KpMessageBox QuitBox()
	{
		// The quit prompt is a yes/no box with a panel of two entries for more apps, and it is
		// built as a root prefab.
		var box = Ui.MessageBox("quit", null, true);
		var more = Make.Add<KpMoreAd>("more_games", box.gameObject);
		more.appName = Make.Text("more_ad_name", more.gameObject);
		more.appDesc = Make.Text("more_ad_desc", more.gameObject);
		more.appImage = Make.Sprite("more_ad_image", more.gameObject, "", 1, 1);
		more.button = Make.Button("more_ad", more.gameObject, null, 3, 1);
		more.appInformations = new[] {
			new KpMoreAd.AppInfo { appNameLocalizationID = "MORE_APP_NAME", descLocalizationID = "MORE_APP_DESC", marketUrl = "market://details?id=com.kp.moregames", appImageSpriteName = "more_app" },
			new KpMoreAd.AppInfo { appNameLocalizationID = "MORE_APP_2_NAME", descLocalizationID = "MORE_APP_2_DESC", marketUrl = "market://details?id=com.kp.petfarm", appImageSpriteName = "more_app_2" } };
		Make.Prefab(box.gameObject);
		return box;
	}
}
