/*
 * Hatches an egg into the lowest empty pet box slot. It picks a random monster from the egg, uses
 * up one egg, saves the pet at full HP and counts the capture. If no slot is empty, it shows a
 * sorry message instead. In both cases OK destroys the box and refreshes the bag.
 */
using UnityEngine;

public class TamagoBox : MonoBehaviour
{
	public Bag bag;
	public GameObject monster_container;
	public KpMessageBox msg_box;

	public void Load(int egg_id)
	{
		KpHelper.SetCameraPos(gameObject);

		int box_idx = 0;
		// Counting down leaves box_idx at the lowest empty slot, and 0 means no slot is empty.
		for (int i = GameInfo.MAX_PET_SLOT_COUNT; i > 0; --i)
		{
			if (GameDB.ReadFromPetBox(i) <= 0)
			{
				box_idx = i;
			}
		}

		if (box_idx == 0)
		{
			KpMessageBox.Show(msg_box, KpExtendedMethod.Tr("SORRY"), KpExtendedMethod.Tr("PET_BOX_FULL_MSG"), Close);
			return;
		}

		Egg egg = Egg.GetEgg(egg_id);
		int monster_id = egg.monster_ids[Random.Range(0, egg.monster_ids.Length)];
		--egg.remain_count;
		Destroy(egg.gameObject);

		GameDB.WriteToPetBox(box_idx, monster_id);
		KpDB.AddCaptureCount(monster_id, 1, 1);

		Monster monster = Monster.GetMonster(monster_id);
		monster.curr_hp = monster.full_hp;
		KpHelper.SetTransformContanierItem(monster_container, monster.gameObject, 0.9f);
		KpMessageBox.Show(msg_box, monster.monster_name, KpExtendedMethod.Tr("HATCH_MSG"), Close);
	}

	private void Close()
	{
		Destroy(gameObject);
		bag.Refresh();
	}
}
