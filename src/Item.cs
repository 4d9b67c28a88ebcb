/*
 * Describes a consumable. Its stock lives in GameDB under item_id, and Use applies the item to the
 * current pet.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public enum PayType { GOLD, GEM }

	public int item_id;
	public string item_name;
	public int price;
	public PayType pay_type;
	public int hp;
	public int mp;
	public bool is_revive_item;
	public int pet_collar;

	public int remain_count
	{
		get { return GameDB.ReadItemRemainCount(item_id); }
		set { GameDB.WriteItemRemainCount(item_id, value); }
	}

	public static Item GetItem(int id)
	{
		return (Instantiate(Resources.Load("Items/Item" + id)) as GameObject).GetComponent<Item>();
	}

	public void Use()
	{
		// A monster object is created for the current pet only for this use and is destroyed once
		// the changes are made.
		Monster monster = Monster.GetMonster(GameDB.PetId);
		if (is_revive_item)
		{
			// Revive runs before hp and mp are added, so the item's hp is added after the revive.
			monster.Revive();
		}
		monster.curr_hp += hp;
		monster.curr_mp += mp;
		Destroy(monster.gameObject);
		// Each use lowers the stored count by one.
		--remain_count;
	}
}
