/*
 * Builds the shop scene: the shop controller with an info bar, a close button, a scroll area with
 * one slot template, a speech box and a buy button that carries its price text and both currency
 * icons.
 */
using UnityEngine;

public static class ShopScene
{
	public static void Build()
	{
		Make.Common("shop_bgm", "cash");
		var c = Make.Add<ShopSceneController>("shop");
		GameObject root = c.gameObject;
		c.global_info_bar = Ui.InfoBar();
		c.level_loader = Make.Add<KpLevelLoader>("level_loader", root);
		c.level_loader.loading_indicator = Make.Text("loading", c.level_loader.gameObject, "Loading...").gameObject;
		c.close_button = Make.Button("close", root, "Close", 1.5f, 0.6f);
		c.scroll_area = Make.Scroll("shop_scroll", root);
		// The slot template is one unit high and is covered by an unlabelled 5x1 button with its
		// icon, name, price and count texts.
		ShopItemSlot slot = c.basic_shop_item_slot = Make.Add<ShopItemSlot>("shop_slot", c.scroll_area.gameObject);
		slot.height = 1;
		slot.button = Make.Button("shop_item", slot.gameObject, null, 5, 1);
		slot.item_container = Make.Obj("shop_item_icon", slot.gameObject, -2, 0, 0.8f, 0.8f);
		slot.name_text = Make.Text("shop_item_name", slot.gameObject);
		slot.price_text = Make.Text("shop_item_price", slot.gameObject);
		slot.remain_count_text = Make.Text("shop_item_count", slot.gameObject);
		Make.Sprite("shop_girl", root, "shop_girl", 2, 3);
		c.girl_say = Ui.TextBox("girl_say", root);
		c.ok_box = Ui.MessageBox("ok_box", root);
		c.buy_button = Make.Button("buy", root, null, 1.5f, 0.6f);
		c.buy_button_price_text = Make.Text("buy_price", c.buy_button.gameObject);
		c.icon_gold = Make.Sprite("icon_gold", c.buy_button.gameObject, "icon-gold", 0.4f, 0.4f).gameObject;
		// The gold and gem icons are both children of the buy button.
		c.icon_gem = Make.Sprite("icon_gem", c.buy_button.gameObject, "icon-gem", 0.4f, 0.4f).gameObject;
	}
}
