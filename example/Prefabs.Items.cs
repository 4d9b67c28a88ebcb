/*
 * Builds the bag popup as a root prefab. bag_group holds the slot list, a single basic_slot
 * template, the item detail group and the empty view. The item-use animation group, the two
 * message boxes and the sounds sit directly under the root, outside bag_group. The hatching box is
 * built as a separate root prefab and kept on the bag.
 */
using UnityEngine;

public static partial class Prefabs
{
	public static Bag Bag()
	{
		var bag = Make.Add<Bag>("bag", null, 0, 0, 6, 8);
		GameObject go = bag.gameObject;
		GameObject g = bag.bag_group = Make.Obj("bag_group", go);
		Make.Sliced("bag_back", g, "popup_box", 6, 8);
		bag.close_button = Make.Button("bag_close", g, "Close", 1.5f, 0.6f);
		bag.close_button.transform.position = new Vector3(2, 3.5f, 0);
		bag.scroll_area = Make.Scroll("bag_scroll", g);
		bag.slot_container = Make.Obj("bag_slots", bag.scroll_area.gameObject);
		// basic_slot is the only slot built; it is a clickable template whose selected mark starts
		// hidden.
		BagItemSlot slot = bag.basic_slot = Make.Add<BagItemSlot>("bag_slot", bag.slot_container, -2.2f, 2.5f, 1.2f, 1.2f);
		slot.slot = slot.gameObject.AddComponent<KpSlot>();
		slot.slot.clicked_mark = Make.Sprite("selected", slot.gameObject, "slot_selected").gameObject;
		slot.slot.clicked_mark.SetActive(false);
		slot.remain_count_text = Make.Text("bag_slot_count", slot.gameObject);
		GameObject item = bag.item_group = Make.Obj("item_group", g);
		bag.item_container = Make.Obj("bag_item", item, -2, -2, 1.2f, 1.2f);
		bag.item_count_text = Make.Text("bag_item_count", item);
		bag.item_desc_box = Ui.TextBox("bag_item_desc", item);
		bag.item_desc_box.transform.position = new Vector3(0.8f, -2, 0);
		bag.sell_button = Make.Button("sell", item, "Sell", 1.5f, 0.6f);
		bag.sell_button.transform.position = new Vector3(-1, -3.5f, 0);
		bag.use_button = Make.Button("use", item, "Use", 1.5f, 0.6f);
		bag.use_button.transform.position = new Vector3(1, -3.5f, 0);
		bag.empty_group = Make.Obj("empty_group", g);
		bag.empty_msg_box = Ui.TextBox("bag_empty", bag.empty_group);
		// anim_group sits under the root rather than bag_group, so it stays independent of the
		// list view's objects.
		GameObject anim = bag.anim_group = Make.Obj("item_anim", go);
		bag.anim_item_container = Make.Obj("anim_item", anim, -1.5f, 0, 1, 1);
		bag.anim_monster_container = Make.Obj("anim_pet", anim, 1, 0, 2, 2);
		bag.hp_bar = Bar("anim_hp", anim, 1, -1.5f);
		bag.mp_bar = Bar("anim_mp", anim, 1, -2);
		bag.yn_box = Ui.MessageBox("bag_ask", go, true);
		bag.ok_box = Ui.MessageBox("bag_msg", go);
		bag.cash_sound = new AudioClip("cash");
		bag.item_sound = new AudioClip("item");
		// TamagoBox has no parent, so it is built as a separate root and not as a child of the
		// bag.
		bag.tamago_box = TamagoBox();
		Make.Prefab(go);
		return bag;
	}

	public static TamagoBox TamagoBox()
	{
		var box = Make.Add<TamagoBox>("tamago_box", null, 0, 0, 4, 4);
		Make.Sliced("tamago_back", box.gameObject, "popup_box", 4, 4);
		box.monster_container = Make.Obj("tamago_pet", box.gameObject, 0, 0.8f, 2, 2);
		box.msg_box = Ui.MessageBox("hatch", box.gameObject);
		// Moves the message box one unit below the pet area, which is centred 0.8 above the
		// origin.
		box.msg_box.transform.position = new Vector3(0, -1, 0);
		Make.Prefab(box.gameObject);
		return box;
	}
}
