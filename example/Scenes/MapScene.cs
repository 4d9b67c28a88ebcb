/*
 * Builds the world map scene: a moving camera with a sky that follows it, a drifting cloud, the
 * info and navigation bars, and a map controller. The controller has a pet slot, a revive bar, one
 * button per dungeon and a dungeon entry box.
 */
using UnityEngine;

public static class MapScene
{
	public static void Build()
	{
		Make.Common("map_bgm");
		// An object tagged MainCamera must already exist when Build runs.
		GameObject cam = GameObject.FindWithTag("MainCamera");
		cam.AddComponent<MovingCamera>();
		Make.Sprite("sky", null, "sky", 10, 6).gameObject.AddComponent<CameraFollow>().followObj = cam;
		var cloud = Make.Sprite("cloud", null, "cloud", 2, 1).gameObject.AddComponent<Cloud>();
		cloud.gameObject.AddComponent<SimpleMove>();
		Ui.InfoBar();
		Ui.NaviBar(Prefabs.Bag());
		var c = Make.Add<MapSceneController>("map");
		GameObject root = c.gameObject;
		c.level_loader = Make.Add<KpLevelLoader>("level_loader", root);
		c.level_loader.loading_indicator = Make.Text("loading", root, "Loading...").gameObject;
		c.pet_slot = Ui.MonsterSlot("map_pet", root);
		c.revive_bar = Make.Add<ReviveBar>("revive_bar", root);
		c.revive_bar.progress_bar = Ui.ProgressBar("revive", c.revive_bar.gameObject);
		c.dungeon_buttons = new tk2dUIItem[GameInfo.TOTAL_DUNGEON_COUNT];
		for (int i = 0; i < c.dungeon_buttons.Length; i++)
			c.dungeon_buttons[i] = Make.Button("dungeon_" + (i + 1), root, "Dungeon " + (i + 1), 1, 1);
		var box = c.dungeon_enter_box = Ui.MessageBox("dungeon_box", root);
		box.ok_button.gameObject.name = "enter";
		// The box is already inactive after Ui.MessageBox; passing true lets
		// GetComponentsInChildren find the inactive text so its first text mesh can be relabelled
		// "Enter".
		box.ok_button.GetComponentsInChildren<tk2dTextMesh>(true)[0].text = "Enter";
		c.best_score_text = Make.Text("best_score", box.gameObject);
		c.image_dungeon = Make.Sprite("dungeon_image", box.gameObject, "dungeon1", 2, 1);
		c.image_dungeon.gameObject.AddComponent<ScaleAnim>();
		c.dungeon_enter_box_close_button = Make.Button("close", box.gameObject, "Close", 1, 0.5f);
		c.yn_box = Ui.MessageBox("yn_box", root, true);
		c.ok_box = Ui.MessageBox("ok_box", root);
	}
}
