using UnityEngine;

public static class Quest
{
	// goals[n]: what quest n asks for (1 meters, 2 skulls in a row, 3 bosses of dungeon 2, 4 pet changes, 5 days in a row)
	public static readonly int[] goals = new int[] { 0, 10, 3, 2, 3, 5 };

	public static int successive_skull_kill_count_for_quest_2
	{
		get { return KpDB.ReadInt("successive_skull_kill_count_for_quest_2", 0); }
		set { KpDB.Write("successive_skull_kill_count_for_quest_2", value); }
	}

	public static int successive_visit_count_for_quest_5
	{
		get { return KpDB.ReadInt("successive_visit_count_for_quest_5", 0); }
		set { KpDB.Write("successive_visit_count_for_quest_5", value); }
	}

	public static int GetCount(int quest_id)
	{
		switch (quest_id)
		{
			case 1: return DungeonBattleController.meter;
			case 2: return successive_skull_kill_count_for_quest_2;
			case 3: return DungeonBattleController.boss_kill_count_for_quest_3;
			case 4: return DungeonBattleController.monster_change_count_for_quest_4;
			default: return successive_visit_count_for_quest_5;
		}
	}

	// true once when the goal is reached; the paid mark clears when the count falls back under the goal or an expedition starts
	public static bool TakeReward(int quest_id)
	{
		if (quest_id == 1 && DungeonBattleController.meter == 1)
		{
			KpDB.Write("quest3_paid", false);
			KpDB.Write("quest4_paid", false);
		}
		string key = "quest" + quest_id + "_paid";
		bool reached = GetCount(quest_id) >= goals[quest_id];
		bool paid = KpDB.ReadBool(key, false);
		if (reached != paid)
			KpDB.Write(key, reached);
		return reached && !paid;
	}
}
