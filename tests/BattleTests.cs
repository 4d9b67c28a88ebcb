/*
 * Drives battles through the scene (clicks and waits on named objects) and checks the save and the
 * static counters afterwards, while the damage, level, clamp and enemy-pick tests call Monster and
 * Skill directly without loading a scene. Each test starts with Play.Begin, and several pass a
 * seed, because the enemy met and the fight's course follow the seeded random draws. Fight is the
 * shared loop that plays skill 1 until the battle is decided, and Take collects one reward.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Plays rounds of one second each: dismiss any message, use skill 1, wait. It returns true
	/// once the exp reward is shown and false once "change" is up with no skill buttons, that is,
	/// the pet is down. Click results are ignored, so a round where a button is absent still just
	/// waits.
	/// </summary>
	static bool Fight()
	{
		for (int i = 0; i < 60; i++)
		{
			if (Host.Find("reward_exp") != null) return true;
			// The reward check comes first, so a round showing both the reward and "change" counts
			// as a win.
			if (Host.Find("change") != null && Host.Find("skill_1") == null) return false;
			Host.Click("msg_ok");
			Host.Click("skill_1");
			Host.Wait(1);
		}
		// After 60 rounds, about a minute of battle time, neither outcome is taken as a stuck
		// battle.
		throw new System.Exception("no end of battle");
	}

	static void Take(string reward)
	{
		// The reward button must exist; the two-second wait lets its message appear before it is
		// dismissed.
		Assert.True(Host.Click(reward));
		Host.Wait(2);
		Host.Click("msg_ok");
	}

	[Fact]
	public void WonBattleGivesRewardsAndEndsOnTheMap()
	{
		// Seed 2 fixes which enemy appears, so the Skull level-1 assertion depends on it.
		Play.Begin(2);
		GameDB.WriteToPetBox(1, 1);
		Host.Load("BattleScene");
		Host.Wait(5);
		Assert.Contains("enemy_name: Lv1. Skull", Host.Look());
		Assert.True(Fight());
		Take("reward_gold");
		Take("reward_exp");
		Assert.True(GameDB.gold > 0);
		// One won battle leaves pet 1 with exactly 1 exp.
		Assert.Equal(1, Monster.GetMonster(1).exp);
		Assert.True(Host.Click("exit"));
		Assert.True(Host.Click("yn_ok"));
		Assert.Contains("ending_score: 2", Host.Look());
		// The ending score of 2 is also stored as the best score read back for argument 1.
		Assert.Equal(2, GameDB.ReadBestScore(1));
		Host.Click("ending_ok");
		Host.Wait(0.1f);
		Assert.Equal("MapScene", Application.loadedLevelName);
	}

	[Fact]
	public void LostPetIsChangedForAnAliveOne()
	{
		Play.Begin(4);
		GameDB.WriteToPetBox(1, 1);
		GameDB.WriteToPetBox(2, 2);
		// Pet 1 starts at 1 hp so that, with seed 4, it falls and the change screen appears.
		Monster.GetMonster(1).curr_hp = 1;
		Host.Load("BattleScene");
		Host.Wait(5);
		Assert.False(Fight());
		Assert.NotNull(KpDB.ReadDieDateTimeString(1, 1));
		Host.Click("change");
		Assert.Contains("pet_name: Lv1. Aquabit", Host.Look());
		Host.Click("pet_change");
		Host.Wait(1);
		Assert.Equal(2, GameDB.PetId);
		// One change raises the quest-4 counter from the 0 that Play.Begin set.
		Assert.Equal(1, DungeonBattleController.monster_change_count_for_quest_4);
		Assert.Contains("player_name: Lv1. Aquabit", Host.Look());
		// Pet 1 is dead and pet 2 is already out, so "change" still opens but offers no pet to
		// change to.
		Host.Wait(4);
		Assert.True(Host.Click("change"));
		Assert.Null(Host.Find("pet_change"));
	}

	[Fact]
	public void DrainSkillLowersTheDefendersMp()
	{
		Play.Begin(2);
		GameDB.WriteToPetBox(1, 3);
		// Monster 3 in slot 1 is made the active pet so that its fourth skill is available.
		GameDB.PetId = 3;
		Host.Load("BattleScene");
		Host.Wait(5);
		Monster enemy = Host.Find("Monster21001(Clone)").GetComponent<Monster>();
		// Up to five messages are dismissed until skill 4 shows; the MP reading is taken just
		// before it is used.
		for (int i = 0; i < 5 && Host.Find("skill_4") == null; i++)
		{
			Host.Click("msg_ok");
			Host.Wait(1);
		}
		int mp = enemy.curr_mp;
		Assert.True(Host.Click("skill_4"));
		Host.Wait(1.2f);
		Assert.True(enemy.curr_mp < mp);
	}

	[Fact]
	public void SkippedGiftAdEndsTheFindWithoutTheGift()
	{
		Play.Begin(7);
		GameDB.WriteToPetBox(1, 1);
		Host.Load("BattleScene");
		Host.Wait(5);
		// The ad result is set to Skipped before the gift is chosen, so the find ends with item 7
		// still at 0.
		UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Skipped;
		Assert.True(Host.Click("reward_gift"));
		Assert.True(Host.Click("gift_ok"));
		Assert.NotNull(Host.Find("continue"));
		Assert.Equal(0, Item.GetItem(7).remain_count);
	}

	[Fact]
	public void TypeWeightMakesDamageStrongerOrWeaker()
	{
		Play.Begin();
		Monster fire = Monster.GetMonster(1);
		var damage = new List<int>();
		// The same skill from monster 1 hits three defenders for 12, 8 and 4: a base of 8 raised
		// or lowered by half by the type weight.
		foreach (int id in new[] { 3, 1, 2 })
		{
			Skill ember = Skill.GetSkill(2);
			ember.Load(fire, Monster.GetMonster(id), null);
			damage.Add(ember.current_apply_hp);
		}
		Assert.Equal(new[] { -12, -8, -4 }, damage);
		Assert.True(Monster.battle_type_attack_weight_chart[(int)Monster.BattleType.WATER, (int)Monster.BattleType.FIRE] > 0);
	}

	[Fact]
	public void ExpRaisesLevel()
	{
		Play.Begin();
		Monster mon = Monster.GetMonster(1);
		Assert.Equal(1, mon.level);
		Assert.Equal(0, mon.exp);
		// Exp of goal_exp + 2 levels the monster up to 2 and keeps the 2 left over. A second
		// GetMonster reads the same values, and after 100 more exp on the copy the first object
		// shows level 7, so both read the same stored state.
		mon.exp = mon.goal_exp + 2;
		Monster copy = Monster.GetMonster(1);
		Assert.Equal(2, copy.level);
		Assert.Equal(2, copy.exp);
		Assert.True(copy.full_hp > 40 && copy.curr_attack > 10 && copy.goal_exp > 5);
		copy.exp += 100;
		Assert.Equal(7, mon.level);
		Assert.Equal(2, mon.exp);
	}

	[Fact]
	public void HpAndMpStayWithinZeroAndFull()
	{
		Play.Begin();
		Monster mon = Monster.GetMonster(1);
		// A new save holds 40 hp for monster 1 in slot 1.
		Assert.Equal(40, KpDB.ReadInt("mon1_1_curr_hp", 0));
		mon.curr_hp = 35;
		Skill heal = Skill.GetSkill(5);
		heal.Load(mon, Monster.GetMonster(21001), null);
		// A heal from 35 stops at the full 40.
		mon.curr_hp += heal.current_apply_hp;
		Assert.Equal(40, mon.curr_hp);
		// Subtracting 100 from hp or mp stops at 0 rather than going negative.
		mon.curr_hp -= 100;
		mon.curr_mp -= 100;
		Assert.Equal(0, mon.curr_hp);
		Assert.Equal(0, mon.curr_mp);
		KpDB.WriteDieDateTimeString(1, 1);
		// Revive refills MP and clears the die time written just before it.
		mon.Revive();
		Assert.Equal(mon.full_mp, mon.curr_mp);
		Assert.Null(KpDB.ReadDieDateTimeString(1, 1));
	}

	[Fact]
	public void EnemyPickFollowsDungeonAndBoss()
	{
		Play.Begin();
		var seen = new HashSet<int>();
		for (int i = 0; i < 20; i++)
			seen.Add(Monster.GetRandomEnemy(2, false).monster_id);
		Assert.Equal(new HashSet<int> { 22001, 22002 }, seen);
		Monster boss = Monster.GetRandomEnemy(1, true);
		Assert.Equal(21011, boss.monster_id);
		Assert.True(boss.is_boss);
		Assert.False(Monster.GetRandomEnemy(1, false).is_boss);
	}

	[Fact]
	public void SkillTestSceneListsAndPlaysSkills()
	{
		Play.Begin();
		Host.Load("SkillTestScene");
		// One frame lets the scene build its skill buttons: eight are listed and no ninth.
		Host.Frame();
		string look = Host.Look();
		Assert.Contains("<button>: Skill8", look);
		Assert.DoesNotContain("Skill9", look);
		// Button index 2 plays Skill2; after 2.5 seconds the effect is destroyed and leaves no
		// clone of itself.
		Host.Click("skill(Clone)", 2);
		Assert.NotNull(Host.Find("Skill2(Clone)"));
		Host.Wait(2.5f);
		Assert.Null(Host.Find("Skill2(Clone)"));
		Assert.Null(Host.Find("Skill2(Clone)(Clone)"));
	}
}
