/*
 * Builds the battle pet-change box as its own root prefab, and also two helpers that other scenes
 * reuse: a type icon and a placed progress bar. Children are placed with world positions after
 * they are parented. Make.Prefab runs last, once every child is attached.
 */
using UnityEngine;

public static partial class Prefabs
{
	public static AliveBattlePetBox AliveBattlePetBox()
	{
		var box = Make.Add<AliveBattlePetBox>("alive_pet_box", null, 0, 0, 5, 6);
		GameObject go = box.gameObject;
		Make.Sliced("pet_box_back", go, "popup_box", 5, 6);
		box.change_group = Make.Obj("change_group", go);
		// change_group and empty_group hold the two views of the box: the pet details, or the
		// message that no other pet can fight.
		box.empty_group = Make.Obj("empty_group", go);
		Make.Text("empty_msg", box.empty_group, "No other pet can fight.");
		box.scroll_area = Make.Scroll("pet_scroll", box.change_group);
		box.slot_container = Make.Obj("slot_container", box.scroll_area.gameObject);
		box.basic_slot = Ui.MonsterSlot("pet_slot", box.slot_container);
		box.basic_slot.transform.position = new Vector3(-1.6f, 2, 0);
		box.monster_container = Make.Obj("monster_container", box.change_group, -1.2f, -0.8f, 1.5f, 1.5f);
		box.battle_type_icon = BattleIcon("pet_type", box.change_group, 0.2f, -0.3f);
		box.mon_name_text = Make.Text("pet_name", box.change_group);
		box.mon_name_text.transform.position = new Vector3(1, -0.3f, 0);
		box.exp_bar = Bar("pet_exp", box.change_group, 1, -0.8f);
		box.hp_bar = Bar("pet_hp", box.change_group, 1, -1.2f);
		box.mp_bar = Bar("pet_mp", box.change_group, 1, -1.6f);
		box.change_button = Make.Button("pet_change", box.change_group, "Change", 1.5f, 0.6f);
		box.change_button.transform.position = new Vector3(-1, -2.5f, 0);
		box.close_button = Make.Button("pet_close", go, "Close", 1.5f, 0.6f);
		box.close_button.transform.position = new Vector3(1, -2.5f, 0);
		Make.Prefab(go);
		return box;
	}

	public static BattleTypeIcon BattleIcon(string name, GameObject parent, float x, float y)
	{
		var icon = Make.Add<BattleTypeIcon>(name, parent, x, y, 0.5f, 0.5f);
		icon.container = icon.gameObject;
		// Adds one hidden sprite per Monster.BattleType name, in the enum's order, so images[i]
		// matches the i-th name. For example, the second name gives a child named name_1 whose
		// sprite is "type_" plus that name in lower case.
		string[] types = System.Enum.GetNames(typeof(Monster.BattleType));
		icon.images = new GameObject[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			icon.images[i] = Make.Sprite(name + "_" + i, icon.gameObject, "type_" + types[i].ToLower(), 0.5f, 0.5f).gameObject;
			icon.images[i].SetActive(false);
		}
		return icon;
	}

	public static KpProgressBar Bar(string name, GameObject parent, float x, float y)
	{
		var bar = Ui.ProgressBar(name, parent);
		// Sets the world position after the bar is parented.
		bar.transform.position = new Vector3(x, y, 0);
		return bar;
	}
}
