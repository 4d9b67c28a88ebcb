/*
 * Describes an egg. Its stock is kept in GameDB under egg_id and not on the object.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
	public int egg_id;
	public int[] monster_ids;

	public int remain_count
	{
		get { return GameDB.ReadRemainEggCount(egg_id); }
		set { GameDB.WriteRemainEggCount(egg_id, value); }
	}

	public static Egg GetEgg(int id)
	{
		// Each call instantiates a new copy of the resource Eggs/Egg plus the id.
		return (Instantiate(Resources.Load("Eggs/Egg" + id)) as GameObject).GetComponent<Egg>();
	}

	public static int GetRewardEggIdByDungeonId(int dungeon_id, bool is_boss)
	{
		// Each dungeon has two eggs: dungeon 3 gives egg 5 for a normal enemy and egg 6 for its
		// boss.
		return dungeon_id * 2 - (is_boss ? 0 : 1);
	}
}
