/*
 * Describes a gift loaded from resources, and gives its reward: gold, gems, or item stock in
 * GameDB.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{
	public int gift_id;
	public string desc;
	public int give_count;

	public static Gift GetGift(int id)
	{
		return (Instantiate(Resources.Load("Gifts/Gift" + id)) as GameObject).GetComponent<Gift>();
	}

	//1 gold, 2 gem, 3 rabbit (item 6), 4 scissors (item 7)
	public void GiveItem()
	{
		if (gift_id == 1)
		{
			GameDB.gold += give_count;
		}
		else if (gift_id == 2)
		{
			GameDB.gem += give_count;
		}
		else
		{
			// Any id other than 1 or 2 takes this branch and maps to item gift_id + 3.
			GameDB.AddItemRemainCount(gift_id + 3, give_count);
		}
	}
}
