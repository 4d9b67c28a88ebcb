/*
 * For each given quest whose reward is due, adds one to egg count 4 + quest id, counts the
 * completion and adds the quest's line to the message. If no quest is due, the box destroys itself
 * at once. Otherwise it is moved to the camera and OK destroys it.
 */
using UnityEngine;

public class QuestRewardBox : MonoBehaviour
{
	public tk2dTextMesh message_text;
	public tk2dUIItem ok_button;

	void OnEnable()
	{
		ok_button.OnClickUIItem += OnButtonClick;
	}

	void OnDisable()
	{
		ok_button.OnClickUIItem -= OnButtonClick;
	}

	public void GiveQuestEggsIfQuestSuccess(int[] quest_ids)
	{
		string msg = KpExtendedMethod.Tr("QUEST_COMPLETE_MSG");
		bool is_success = false;

		foreach (int id in quest_ids)
		{
			if (Quest.TakeReward(id))
			{
				GameDB.AddRemainEggCount(4 + id, 1);
				KpDB.IncreaseQuestPerformCount(id);
				msg += "\n" + KpExtendedMethod.Tr("QUEST_" + id);
				is_success = true;
			}
		}

		if (!is_success)
		{
			Destroy(gameObject);
			return;
		}

		KpHelper.SetCameraPos(gameObject);
		message_text.text = msg;
		message_text.Commit();
	}

	void OnButtonClick(tk2dUIItem item)
	{
		Destroy(gameObject);
	}
}
