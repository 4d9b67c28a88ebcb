/*
 * Fills one bag grid cell for either an item or an egg: it shows the remaining count as "x" plus
 * the number and passes the entry's object to the KpSlot.
 */
using UnityEngine;

public class BagItemSlot : MonoBehaviour 
{
	public tk2dTextMesh remain_count_text;
	public KpSlot slot;
	
	//------------------------------------
	// PUBLIC METHODS
	//------------------------------------
	
	public void Load(Item item)
	{
		remain_count_text.text = "x" + item.remain_count;
		remain_count_text.Commit();
		
		slot.Load(item.gameObject);
	}
	
	public void Load(Egg egg)
	{
		remain_count_text.text = "x" + egg.remain_count;
		remain_count_text.Commit();
		
		slot.Load(egg.gameObject);
	}
}
