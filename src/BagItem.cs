/*
 * Exposes a bag entry's kind and stock through whichever Item or Egg component sits on the same
 * object. An Item takes priority, and an object without one is treated as an egg.
 */
using UnityEngine;

public class BagItem : MonoBehaviour
{
	public enum BagItemType { ITEM, EGG }

	public string bag_item_name;
	public string desc;
	public int sell_price;

	public Item item { get { return GetComponent<Item>(); } }
	public Egg egg { get { return GetComponent<Egg>(); } }

	public BagItemType bag_item_type
	{
		get { return item != null ? BagItemType.ITEM : BagItemType.EGG; }
	}

	public int remain_count
	{
		// The count is not stored here; it is read and written through the Item's or Egg's own
		// remain_count.
		get { return item != null ? item.remain_count : egg.remain_count; }
		set
		{
			if (item != null)
			{
				item.remain_count = value;
			}
			else
			{
				egg.remain_count = value;
			}
		}
	}
}
