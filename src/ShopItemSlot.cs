/*
 * Shows one shop item's picture, name, price and remaining count, and passes the item to on_click
 * when tapped. The tapped slot becomes the static curr_slot, which is shared by all ShopItemSlot
 * instances. That lets RefreshCurrentSlot redraw the count of the slot tapped last.
 */
using UnityEngine;

public class ShopItemSlot : MonoBehaviour
{
	public delegate void OnClick(Item item);
	public OnClick on_click;

	public float height;
	public tk2dUIItem button;
	public GameObject item_container;
	public tk2dTextMesh name_text;
	public tk2dTextMesh price_text;
	public tk2dTextMesh remain_count_text;

	private Item item;
	private static ShopItemSlot curr_slot;

	void OnEnable()
	{
		button.OnClickUIItem += OnButtonClick;
	}

	void OnDisable()
	{
		button.OnClickUIItem -= OnButtonClick;
	}

	public void Load(int item_id)
	{
		item = Item.GetItem(item_id);
		KpHelper.SetTransformContanierItem(item_container, item.gameObject, 0.9f);
		name_text.text = item.item_name;
		name_text.Commit();
		// Gold prices get a G suffix, and other prices get a space and the translated GEM word.
		// For example, 100 gold shows as "100G".
		price_text.text = item.price + (item.pay_type == Item.PayType.GOLD ? "G" : " " + KpExtendedMethod.Tr("GEM"));
		price_text.Commit();
		Refresh();
	}

	public static void RefreshCurrentSlot()
	{
		if (curr_slot != null)
		{
			curr_slot.Refresh();
		}
	}

	private void Refresh()
	{
		remain_count_text.text = "x" + item.remain_count;
		remain_count_text.Commit();
	}

	private void OnButtonClick(tk2dUIItem button)
	{
		curr_slot = this;
		if (on_click != null)
		{
			on_click(item);
		}
	}
}
