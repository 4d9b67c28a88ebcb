/*
 * Builds the dungeon battle scene around a DungeonBattleController. Most objects are created
 * without a parent, so they are scene roots and every one of them is listed by Host.Look. The stat
 * UI, skill buttons, judge icons, reward buttons, message boxes, damage texts and ending box are
 * built here. The judge group, the reward buttons, the damage texts, the level-up effect and the
 * ending box are hidden once built. The small Text, Button and Damage helpers place objects in
 * world coordinates.
 */
using UnityEngine;

public static class BattleScene
{
	public static void Build()
	{
		Make.Common(null, "battle", "boss", "boss_alert", "win_bgm", "lose_bgm");
		var c = Make.Add<DungeonBattleController>("battle");
		c.level_loader = Make.Add<KpLevelLoader>("level_loader");
		c.level_loader.loading_indicator = Make.Text("loading", c.level_loader.gameObject, "Loading...").gameObject;
		c.bag = Prefabs.Bag();
		c.alive_pet_box = Prefabs.AliveBattlePetBox();
		c.quest_reward_box = Prefabs.QuestRewardBox();
		// One background per dungeon, counting from 1: index 0 is background_1 with sprite
		// dungeon1_back.
		c.backgrounds = new GameObject[GameInfo.TOTAL_DUNGEON_COUNT];
		for (int i = 0; i < c.backgrounds.Length; i++)
			c.backgrounds[i] = Make.Sprite("background_" + (i + 1), null, "dungeon" + (i + 1) + "_back", 6, 9).gameObject;
		c.boss_env_group = Make.Sprite("boss_env", null, "boss_env", 6, 9).gameObject;
		c.meter_text = Text("meter", null, -2, 4.2f);
		c.gold_text = Text("gold", null, 2, 4.2f);
		c.player_slot = Make.Sprite("player_slot", null, "slot", 1.5f, 0.5f).gameObject;
		c.player_slot.transform.position = new Vector3(-1.2f, -1.5f, 0);
		c.enemy_slot = Make.Sprite("enemy_slot", null, "slot", 1.5f, 0.5f).gameObject;
		c.enemy_slot.transform.position = new Vector3(1.2f, 0.8f, 0);

		GameObject ui = c.battle_ui_group = Make.Obj("battle_ui");
		c.enemy_stat_box = Make.Obj("enemy_stat_box", ui, 1.2f, 2, 2.4f, 0.8f);
		// The name and the bar are placed in world coordinates around the stat box's centre at
		// (1.2, 2): the name sits above it and the bar below it.
		c.enemy_name_text = Text("enemy_name", c.enemy_stat_box, 1.2f, 2.2f);
		c.enemy_hp_bar = Prefabs.Bar("enemy_hp", c.enemy_stat_box, 1.2f, 1.8f);
		c.enemy_battle_type_icon = Prefabs.BattleIcon("enemy_type", c.enemy_stat_box, 0.1f, 2.2f);
		c.player_name_text = Text("player_name", ui, -1.2f, 0.2f);
		c.player_battle_type_icon = Prefabs.BattleIcon("player_type", ui, -2.3f, 0.2f);
		c.player_hp_bar = Prefabs.Bar("player_hp", ui, -1.2f, -0.1f);
		c.player_mp_bar = Prefabs.Bar("player_mp", ui, -1.2f, -0.4f);
		c.player_exp_bar = Prefabs.Bar("player_exp", ui, -1.2f, -0.7f);

		GameObject judge = c.battle_type_judge_group = Make.Obj("battle_type_judge");
		c.battle_type_icon_player_for_judge = Prefabs.BattleIcon("judge_player_type", judge, -0.8f, 0);
		c.battle_type_icon_enemy_for_judge = Prefabs.BattleIcon("judge_enemy_type", judge, 0.8f, 0);
		c.judge_icon_gt = Make.Sprite("judge_strong", judge, "judge_gt", 0.5f, 0.5f).gameObject;
		c.judge_icon_lt = Make.Sprite("judge_weak", judge, "judge_lt", 0.5f, 0.5f).gameObject;
		c.judge_icon_eq = Make.Sprite("judge_even", judge, "judge_eq", 0.5f, 0.5f).gameObject;
		// The whole judge group starts hidden; its icons keep their own active flags.
		judge.SetActive(false);

		GameObject buttons = c.battle_button_group = Make.Obj("battle_buttons");
		c.skill_buttons = new SkillButton[4];
		for (int i = 0; i < 4; i++)
		{
			// Lays the four skill buttons out as a 2x2 grid: even i goes left (x -1.2) and odd i
			// goes right (x 1.2), and i of 0 or 1 goes on the upper row (y -3.2) and the others on
			// the lower row (y -3.8).
			var b = Button("skill_" + (i + 1), buttons, i % 2 == 0 ? -1.2f : 1.2f, i < 2 ? -3.2f : -3.8f, null, 2.2f);
			c.skill_buttons[i] = b.gameObject.AddComponent<SkillButton>();
			// The buttons are built with no label, and their name text is a mesh added to the
			// button object itself.
			c.skill_buttons[i].name_text = b.gameObject.AddComponent<tk2dTextMesh>();
		}
		c.bag_button = Button("bag", buttons, -1.6f, -4.4f, "Bag");
		c.change_button = Button("change", buttons, 0, -4.4f, "Change");
		c.escape_button = Button("escape", buttons, 1.6f, -4.4f, "Escape");
		// Exit and Continue have no parent, so they stay outside battle_buttons.
		c.exit_button = Button("exit", null, -1.2f, -3.5f, "Exit");
		c.continue_button = Button("continue", null, 1.2f, -3.5f, "Continue");

		c.reward_gold_button = Button("reward_gold", null, 0.4f, 1.4f, "Gold");
		c.reward_exp_button = Button("reward_exp", null, 2, 1.4f, "EXP");
		c.reward_egg_button = Button("reward_egg", null, 0.4f, 2.5f, "Egg");
		c.reward_egg_sprite = Make.Sliced("reward_egg_image", c.reward_egg_button.gameObject, "egg1", 0.8f, 0.8f);
		c.reward_item_button = Button("reward_item", null, 2, 2.5f, "Item");
		c.reward_item_sprite = Make.Sliced("reward_item_image", c.reward_item_button.gameObject, "battle_item_1", 0.8f, 0.8f);
		c.reward_gift_button = Button("reward_gift", null, 1.2f, 3.4f, "Gift");
		c.reward_gift_sprite = Make.Sliced("reward_gift_image", c.reward_gift_button.gameObject, "gift_box", 0.8f, 0.8f);
		// The five reward buttons start hidden.
		foreach (tk2dUIItem b in new[] { c.reward_gold_button, c.reward_exp_button, c.reward_egg_button, c.reward_item_button, c.reward_gift_button })
			b.gameObject.SetActive(false);

		c.dungeon_title_box = Ui.TextBox("dungeon_title", null);
		c.dungeon_title_box.transform.position = new Vector3(0, 5, 0);
		c.battle_msg_box = Ui.MessageBox("msg", null);
		c.battle_msg_box.transform.position = new Vector3(0, -2.5f, 0);
		c.yn_box = Ui.MessageBox("yn", null, true);
		c.ok_box = Ui.MessageBox("ok_box", null);
		c.gift_msg_box = Ui.MessageBox("gift", null, true);
		c.gift_msg_box_gift_img = Make.Sprite("gift_image", c.gift_msg_box.gameObject, "icon-gold", 0.8f, 0.8f);
		c.gift_msg_box_gift_count = Make.Text("gift_count", c.gift_msg_box.gameObject);
		c.skill_damage_text = Damage("skill_damage");
		c.reward_damage_text = Damage("reward_damage");
		c.level_up_damage_text = Damage("level_up_damage");
		c.effect_level_up = Make.Sprite("level_up_effect", null, "effect_level_up", 2, 2).gameObject;
		c.effect_level_up.SetActive(false);

		GameObject ending = c.ending_box = Make.Sliced("ending_box", null, "popup_box", 4, 4).gameObject;
		Make.Text("ending_title", ending, "Explore Result");
		c.ending_score_text = Text("ending_score", ending, 0, 0.5f);
		c.ending_bonus_gold_text = Text("ending_bonus_gold", ending, 0, 0);
		c.best_score_indicator = Make.Sprite("best_score", ending, "best_score", 1, 0.5f).gameObject;
		c.ending_ok_button = Button("ending_ok", ending, 0, -1.5f, "OK");
		ending.SetActive(false);

		c.player_apprear_sound = new AudioClip("player_appear");
		c.battle_button_show_sound = new AudioClip("battle_button_show");
		c.reward_alert_sound = new AudioClip("reward_alert");
		c.celebrate_sound = new AudioClip("celebrate");
		c.level_up_sound = new AudioClip("level_up");
	}

	static tk2dTextMesh Text(string name, GameObject parent, float x, float y)
	{
		var text = Make.Text(name, parent);
		text.transform.position = new Vector3(x, y, 0);
		return text;
	}

	/// <summary>
	/// Every button built here is 0.5 high; the width defaults to 1.4.
	/// </summary>
	static tk2dUIItem Button(string name, GameObject parent, float x, float y, string label, float w = 1.4f)
	{
		var button = Make.Button(name, parent, label, w, 0.5f);
		button.transform.position = new Vector3(x, y, 0);
		return button;
	}

	/// <summary>
	/// Each damage text is a hidden root text mesh that carries a DamageText pointing back at it.
	/// </summary>
	static DamageText Damage(string name)
	{
		var text = Make.Text(name, null);
		var damage = text.gameObject.AddComponent<DamageText>();
		damage.damage_text = text;
		text.gameObject.SetActive(false);
		return damage;
	}
}
