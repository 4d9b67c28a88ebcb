/*
 * Builds the quest reward popup as a root prefab, and builds the attendance checker inside a given
 * parent. The checker has five day columns, a message, a close button and its own reward box.
 */
using UnityEngine;

public static partial class Prefabs
{
	public static QuestRewardBox QuestRewardBox()
	{
		var box = Make.Add<QuestRewardBox>("quest_reward_box", null, 0, 0, 4, 3);
		Make.Sliced("quest_back", box.gameObject, "popup_box", 4, 3);
		box.message_text = Make.Text("quest_message", box.gameObject);
		box.ok_button = Make.Button("quest_ok", box.gameObject, "OK", 1.5f, 0.6f);
		box.ok_button.transform.position = new Vector3(0, -1, 0);
		Make.Prefab(box.gameObject);
		return box;
	}
}

public static class AttendCheck
{
	public static AttendChecker Add(GameObject parent)
	{
		var checker = Make.Add<AttendChecker>("attend_checker", parent);
		GameObject box = Make.Sliced("attend_check_box", checker.gameObject, "popup_box", 4, 3).gameObject;
		checker.attend_check_box = box;
		checker.check_icons = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Columns are 0.8 apart starting at x -1.6, so the five days sit at -1.6, -0.8, 0, 0.8
			// and 1.6; each label is at y 0.8 and its check icon is below it at y 0.3.
			Make.Text("day_" + (i + 1), box, "Day" + (i + 1)).transform.position = new Vector3(-1.6f + i * 0.8f, 0.8f, 0);
			checker.check_icons[i] = Make.Sprite("check_" + (i + 1), box, "attend_check", 0.5f, 0.5f).gameObject;
			checker.check_icons[i].transform.position = new Vector3(-1.6f + i * 0.8f, 0.3f, 0);
		}
		checker.message_text = Make.Text("attend_message", box);
		checker.message_text.transform.position = new Vector3(0, -0.4f, 0);
		checker.close_button = Make.Button("attend_close", box, "Close", 1.5f, 0.6f);
		checker.close_button.transform.position = new Vector3(0, -1.1f, 0);
		// The reward box is built as a separate root prefab and is not parented under the checker.
		checker.quest_reward_box = Prefabs.QuestRewardBox();
		return checker;
	}
}
