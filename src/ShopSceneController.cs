/*
 * Shop screen. It clones one ShopItemSlot for each item id from 1 to TOTAL_ITEM_COUNT down a
 * scroll list. Clicking a slot selects the item, shows its price with the matching currency icon
 * and reveals the buy button. Buying checks the balance in the item's currency, deducts the price,
 * adds one to the item's remain_count, plays a sound, and hides the button until another item is
 * picked.
 */
using UnityEngine;

public class ShopSceneController : MonoBehaviour {

	public GlobalInformationBar global_info_bar;
	public KpLevelLoader level_loader;
	public tk2dUIItem close_button;
	public ShopItemSlot basic_shop_item_slot;
	public tk2dUIScrollableArea scroll_area;
	public KpMessageBox girl_say;
	public KpMessageBox ok_box;
	public tk2dUIItem buy_button;
	public tk2dTextMesh buy_button_price_text;
	public GameObject icon_gold;
	public GameObject icon_gem;

	private Item curr_item;
	private KpMusicPlayer music_player;

	void Awake () {
		AdmobAd.Instance().ShowBannerAd();
		
		KpSkippableInterstitialAd.TryShowInsterstitialAd(6);

		music_player = GameObject.FindWithTag("MUSIC_PLAYER").GetComponent <KpMusicPlayer>();
		
		float margin = 0.05f;
		// Rows are spaced by slot height plus 0.05, so item 3 moves down 2 × (height + 0.05) from
		// the template.
		float height = basic_shop_item_slot.height + margin;

		for(int i=1; i<=GameInfo.TOTAL_ITEM_COUNT; i++) {
			GameObject new_slot_obj = Instantiate(basic_shop_item_slot.gameObject,basic_shop_item_slot.transform.position, Quaternion.identity) as GameObject;
			new_slot_obj.transform.parent = basic_shop_item_slot.transform.parent;
			new_slot_obj.transform.localScale = basic_shop_item_slot.transform.localScale;
			// Translation happens after parenting and scaling, so the offset applies to the placed
			// clone.
			new_slot_obj.transform.Translate(Vector3.down * height * (i-1));

			ShopItemSlot new_slot = new_slot_obj.GetComponent<ShopItemSlot>();
			new_slot.Load (i);
			new_slot.on_click = OnItemClick;
		}

		// Content length is measured after all clones exist so the scroll range covers every item.
		scroll_area.ContentLength = scroll_area.MeasureContentLength();

		// The template is hidden so it does not show as an extra row. The buy button stays hidden
		// until OnItemClick has set curr_item.
		basic_shop_item_slot.gameObject.SetActive(false);
		buy_button.gameObject.SetActive(false);
	}

	void Start () {
		girl_say.PlayTypeWriter(KpExtendedMethod.Tr ("SHOP_GIRL_HELLO"));
	}
	
	void OnEnable () {
		buy_button.OnClickUIItem += OnButtonClick;
		close_button.OnClickUIItem += OnButtonClick;
	}
	
	void OnDisable () {
		buy_button.OnClickUIItem -= OnButtonClick;
		close_button.OnClickUIItem -= OnButtonClick;
	}
	
	void OnButtonClick (tk2dUIItem item) {
		if(item == close_button) {
			level_loader.LoadBackLevel();
		}
		else if(item == buy_button) {
			// An item whose pay type is neither GOLD nor GEM does nothing when bought.
			if(curr_item.pay_type == Item.PayType.GOLD) {
				if(GameDB.gold >= curr_item.price) {
					Buy ();
				}
				else {
					KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("SORRY"),KpExtendedMethod.Tr("REQUIRE_GOLD"));
				}
			}
			else if(curr_item.pay_type == Item.PayType.GEM) {
				if(GameDB.gem >= curr_item.price) {
					Buy ();
				}
				else {
					KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("SORRY"),KpExtendedMethod.Tr("REQUIRE_GEM"));
				}
			}
		}
	}

	/// <summary>
	/// Only called after the balance check, so the matching currency is reduced by at most what the
	/// player holds.
	/// </summary>
	void Buy() {
		if(curr_item.pay_type == Item.PayType.GOLD) {
			GameDB.gold -= curr_item.price;
		}
		else if(curr_item.pay_type == Item.PayType.GEM) {
			GameDB.gem -= curr_item.price;
		}
		
		curr_item.remain_count ++;
		
		music_player.PlaySound("cash");
		
		girl_say.PlayTypeWriter("[" + curr_item.item_name + "]`" + KpExtendedMethod.Tr("BUY_COMPLETE_MSG"));
		
		// The button is hidden again, so each purchase needs a fresh item click.
		buy_button.gameObject.SetActive(false);
		global_info_bar.Refresh();

		// Refreshes the selected slot so its display reflects the new count.
		ShopItemSlot.RefreshCurrentSlot();
	}

	/// <summary>
	/// Stores the item for Buy and switches the icons so only the item's currency shows.
	/// </summary>
	void OnItemClick (Item item) {
		curr_item = item;
		girl_say.PlayTypeWriter("[" + item.item_name + "]`" + KpExtendedMethod.Tr("ARE_YOU_SURE_BUY"));
		buy_button.gameObject.SetActive(true);
		
		icon_gold.SetActive(curr_item.pay_type == Item.PayType.GOLD);
		icon_gem.SetActive(curr_item.pay_type == Item.PayType.GEM);
		
		buy_button_price_text.text = curr_item.price.ToString();
		buy_button_price_text.Commit ();
	}
	
}
