/*
 * Builds the pet home scene: the info and navigation bars, the pet controller with its slot list
 * and pet detail panel, the message boxes, the attendance checker and a quit control.
 */
using UnityEngine;

public static class AgitScene
{
	public static void Build()
	{
		Make.Common("agit_bgm");
		Ui.InfoBar();
		Ui.NaviBar(Prefabs.Bag());
		var c = Make.Add<PetAgitController>("agit");
		GameObject root = c.gameObject;
		c.pet_box_group = Make.Obj("pet_box", root);
		c.pet_box_scroll = Make.Scroll("pet_scroll", c.pet_box_group);
		c.basic_slot = Ui.MonsterSlot("pet", c.pet_box_scroll.gameObject);
		GameObject info = c.monster_info_group = Make.Obj("pet_info", root);
		c.monster_container = Make.Obj("pet_stage", info, 0, 1);
		c.battle_type_icon = Prefabs.BattleIcon("type", info, 0, 0);
		c.level_text = Make.Text("level", info);
		c.name_text = Make.Text("name", info);
		c.attack_text = Make.Text("attack", info);
		c.defence_text = Make.Text("defence", info);
		c.exp_bar = Ui.ProgressBar("exp", info);
		c.hp_bar = Ui.ProgressBar("hp", info);
		c.mp_bar = Ui.ProgressBar("mp", info);
		c.skill_box = Ui.TextBox("skills", info);
		c.greet_button = Make.Button("greet", info, "Greet");
		c.tame_stop_button = Make.Button("stop_tame", info, "Stop taming");
		c.greet_box = Ui.MessageBox("greet_box", root);
		// The greet box's OK button is also stored as greet_stop_button, so both fields point to
		// the same button.
		c.greet_stop_button = c.greet_box.ok_button;
		c.revive_bar = Ui.ProgressBar("revive", root);
		c.yn_box = Ui.MessageBox("yn_box", root, true);
		c.ok_box = Ui.MessageBox("ok_box", root);
		AttendCheck.Add(root);
		// The quit control gets a newly built quit box prefab.
		Make.Add<KpAppQuitControl>("quit_control").quitMessageBox = Prefabs.QuitBox();
	}
}
