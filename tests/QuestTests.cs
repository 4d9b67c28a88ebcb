/*
 * Checks the daily attendance reward and the quest egg rewards. Quest rewards are driven directly:
 * Give makes a reward box from the attendance checker's prefab, asks it to pay the listed quests
 * and runs a frame. Each test sets the quest counters to just below or at their goals.
 */
using System;
using UnityEngine;
using Xunit;

public class QuestTests
{
	static void SetLastVisit(int days_ago)
	{
		// Midnight of the day that many days back, written in the save's date-time text form.
		DateTime d = DateTime.Today.AddDays(-days_ago);
		KpDB.Write("last_attend_check_datetime", d.ToShortDateString() + " " + d.ToLongTimeString());
	}

	static QuestRewardBox Give(params int[] quest_ids)
	{
		var prefab = Host.Find("attend_checker").GetComponent<AttendChecker>().quest_reward_box;
		var box = UnityEngine.Object.Instantiate(prefab.gameObject).GetComponent<QuestRewardBox>();
		box.GiveQuestEggsIfQuestSuccess(quest_ids);
		Host.Frame();
		// When nothing is paid, the box is destroyed during that frame. Callers compare with ==
		// null, because Unity's overloaded == treats a destroyed object as null while Assert.Null
		// would not.
		return box;
	}

	[Fact]
	public void AttendanceOverTwoDays()
	{
		Play.Begin();
		Host.Load("AgitScene");
		Host.Frame();
		Assert.Contains("[Day1]", Host.Look());
		Host.Click("attend_close");
		// Each day's attendance box gives one gem, and a second load on the same day shows no box.
		Assert.Equal(1, GameDB.gem);
		Assert.Null(Host.Find("attend_check_box"));
		SetLastVisit(1);
		Host.Load("AgitScene");
		Host.Frame();
		Assert.Contains("[Day2]", Host.Look());
		Host.Click("attend_close");
		Assert.Equal(2, GameDB.gem);
		Host.Load("AgitScene");
		Host.Frame();
		Assert.Null(Host.Find("attend_check_box"));
		Assert.Equal(0, GameDB.ReadRemainEggCount(9));
	}

	[Fact]
	public void VisitStreakReachingGoalGivesEgg9Once()
	{
		Play.Begin();
		SetLastVisit(1);
		// One below the goal, so today's visit reaches it, pays egg 9 once and counts one
		// completion; asking again pays nothing.
		Quest.successive_visit_count_for_quest_5 = Quest.goals[5] - 1;
		Host.Load("AgitScene");
		Host.Frame();
		Host.Click("attend_close");
		Assert.Equal(1, GameDB.ReadRemainEggCount(9));
		Assert.Equal(1, KpDB.ReadQuestPerformCount(5));
		Assert.Contains(Language.Get("QUEST_5"), Host.Look());
		Host.Click("quest_ok");
		Assert.Null(Host.Find("quest_ok"));
		Assert.True(Give(5) == null);
		Assert.Equal(1, GameDB.ReadRemainEggCount(9));
	}

	[Fact]
	public void ExpeditionGoalsPayOncePerExpedition()
	{
		Play.Begin();
		Host.Load("AgitScene");
		DungeonBattleController.meter = Quest.goals[1] - 1;
		DungeonBattleController.monster_change_count_for_quest_4 = Quest.goals[4] - 1;
		// One short of the goal pays nothing.
		Assert.True(Give(1) == null);
		Assert.True(Give(2, 3, 4) == null);
		DungeonBattleController.meter++;
		DungeonBattleController.monster_change_count_for_quest_4++;
		for (int i = 0; i < 2; i++)
		{
			// At the goal, only the first request of an expedition pays: egg 5 for quest 1 and egg
			// 8 for quest 4, while quests 2 and 3 pay nothing here.
			Assert.Equal(i == 0, Give(1) != null);
			Assert.Equal(i == 0, Give(2, 3, 4) != null);
		}
		Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { GameDB.ReadRemainEggCount(5), GameDB.ReadRemainEggCount(6), GameDB.ReadRemainEggCount(7), GameDB.ReadRemainEggCount(8) });
		// Dropping the meter back to 1 starts a new expedition, so quest 4 pays a second egg 8.
		DungeonBattleController.meter = 1;
		Give(1);
		Assert.True(Give(2, 3, 4) != null);
		Assert.Equal(2, GameDB.ReadRemainEggCount(8));
	}

	[Fact]
	public void SkullStreakPaysAgainOnlyAfterRestart()
	{
		Play.Begin();
		Host.Load("AgitScene");
		// Reaching the goal pays, one more kill does not, and after the streak returns to 0 the
		// goal pays again: two eggs 6 in all.
		int[] counts = { Quest.goals[2], Quest.goals[2] + 1, 0, Quest.goals[2] };
		foreach (int n in counts)
		{
			Quest.successive_skull_kill_count_for_quest_2 = n;
			Give(2);
		}
		Assert.Equal(2, GameDB.ReadRemainEggCount(6));
	}
}
