/*
 * Shows the player's bag as a four-column grid of items and, outside BattleScene, eggs, with a
 * detail panel for the selected entry. Refresh rebuilds the grid from the stored counts by cloning
 * a hidden template slot, then keeps the current selection or picks one. Slot clicks go through
 * RefreshItemGroup, which swaps a cloned preview into the panel. Selling goes through a yes/no box
 * to Sell. Using an egg opens a TamagoBox; an item is checked against the current pet's state,
 * confirmed, and then applied in UseItem, which plays a short animation and reports through both
 * callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Bag : MonoBehaviour 
{
	public delegate void OnItemAnimDone();	
	
	public delegate void OnItemUse(Item item);
	/// <summary>
	/// on_item_use receives the item right after Item.Use, and on_item_anim_done fires when the
	/// animation finishes; both may be left null.
	/// </summary>
	public OnItemUse on_item_use;
	public OnItemAnimDone on_item_anim_done;
	
	public GlobalInformationBar global_info_bar;
	public TamagoBox tamago_box;
	
	public tk2dUIItem close_button;
	public KpMessageBox yn_box;
	public KpMessageBox ok_box;
	
	public BagItemSlot basic_slot;
	public GameObject slot_container;
	public tk2dUIScrollableArea scroll_area;
	
	public GameObject bag_group;
	public GameObject anim_group;
	
	public GameObject item_group;
	public GameObject empty_group;
	public GameObject item_container;
	public KpMessageBox item_desc_box;
	public tk2dTextMesh item_count_text;
	public tk2dUIItem sell_button;
	public tk2dUIItem use_button;

	public GameObject anim_item_container;
	public GameObject anim_monster_container;
	public KpProgressBar hp_bar;
	public KpProgressBar mp_bar;
	
	public KpMessageBox empty_msg_box;
	
	public AudioClip cash_sound;
	public AudioClip item_sound;
	
	private Vector3 basic_slot_origin_pos;

	/// <summary>
	/// The cloned preview of the selected entry; the sell and use buttons act on this object.
	/// </summary>
	BagItem bag_item;
	
	private int slot_col_count = 4;
	private float slot_margin = 0.05f;
	
	ArrayList slot_obj_list = new ArrayList();

	//글로벌 인포메이션 인벤토리 버튼에서 사용시 출력 불가능한 것들..
	private static int[] NON_BATTLE_ITEM_IDS = new int[] { 6, 7 }; //토끼, 가위

	void Awake()
	{
		KpHelper.SetCameraPos(gameObject);
		
		basic_slot_origin_pos = basic_slot.transform.position;
		
		bag_group.SetActive(true);
		anim_group.SetActive(false);
		
		// The empty message is set only once, here; Refresh only toggles empty_group.
		empty_msg_box.Show(KpExtendedMethod.Tr("EMPTY_BAG_MSG"));
		empty_group.SetActive(false);
		
		Refresh();
	}
	
	void OnEnable()
	{
		close_button.OnClickUIItem += OnButtonClick;
		sell_button.OnClickUIItem += OnButtonClick;
		use_button.OnClickUIItem += OnButtonClick;
	}
	
	void OnDisable()
	{
		close_button.OnClickUIItem -= OnButtonClick;
		sell_button.OnClickUIItem -= OnButtonClick;
		use_button.OnClickUIItem -= OnButtonClick;
	}
	
	public void Refresh()
	{
		//remain_count가 0이 되는 경우 제거를 해준다..
		if (bag_item != null && bag_item.remain_count <= 0)
		{
			// A preview whose count has run out is dropped, so the selection below falls back to
			// the first slot.
			Destroy(bag_item.gameObject);
			bag_item = null;
		}
		
		foreach (GameObject obj in slot_obj_list)
		{
			Destroy(obj);
		}
		slot_obj_list.Clear();
		
		// DYNAMIC BAG ITEM
		//--------------------------------------------
		basic_slot.gameObject.SetActive(true);
		basic_slot.transform.position = basic_slot_origin_pos;
		float basic_slot_width = KpHelper.GetAnyWidth(basic_slot.gameObject);
		
		int col_counter = 0;
		int row_counter = 0;
		
		// In BattleScene, items listed in NON_BATTLE_ITEM_IDS are skipped, and eggs are listed
		// only outside it.
		bool is_battle_scene = Application.loadedLevelName.Equals("BattleScene");
		
		// Item ids run from 1 to TOTAL_ITEM_COUNT inclusive; only ids with a positive stored count
		// get a slot.
		for (int i = 1; i <= GameInfo.TOTAL_ITEM_COUNT; ++i)
		{
			if (GameDB.ReadItemRemainCount(i) > 0)
			{
				//배틀 씬에서는 사용할 수 없는 아템들 처리
				bool is_add = true;
				if (is_battle_scene)
				{
					for (int k = 0; k < NON_BATTLE_ITEM_IDS.Length; ++k)
					{
						if (NON_BATTLE_ITEM_IDS[k] == i)
						{
							is_add = false;
							break;
						}
					}
				}
				
				if (!is_add)
				{
					//배틀씬에서는 보여주지 않는 것들 처리함
					continue;
				}
				
				GameObject obj = (Instantiate(basic_slot.gameObject, basic_slot.transform.position, Quaternion.identity) as GameObject);
				
				BagItemSlot slot = obj.GetComponent<BagItemSlot>();
				
				slot.gameObject.transform.parent = slot_container.transform;
				
				slot.Load(Item.GetItem(i));
				slot.slot.on_click = OnSlotClick;
				
				// Each column and row is offset by the slot width plus 0.05; with a width of 1.0,
				// the second column sits 1.05 to the right.
				slot.transform.Translate(Vector3.right * (basic_slot_width + slot_margin) * col_counter);
				slot.transform.Translate(Vector3.down * (basic_slot_width + slot_margin) * row_counter);
				
				if (++col_counter > slot_col_count - 1)
				{
					col_counter = 0;
					row_counter++;
				}
				
				slot_obj_list.Add(slot.gameObject);
			}
		}
		
		if (!is_battle_scene)
		{
			// DYNAMIC EGG
			//--------------------------------------------
			for (int i = 1; i <= GameInfo.TOTAL_EGG_COUNT; ++i)
			{
				// Eggs reuse col_counter and row_counter, so they continue the item grid; with
				// five items, the first egg lands at row 1, column 1.
				if (GameDB.ReadRemainEggCount(i) > 0)
				{
					GameObject obj = (Instantiate(basic_slot.gameObject, basic_slot.transform.position, Quaternion.identity) as GameObject);
					
					BagItemSlot slot = obj.GetComponent<BagItemSlot>();
					
					slot.gameObject.transform.parent = slot_container.transform;
					
					slot.Load(Egg.GetEgg(i));
					slot.slot.on_click = OnSlotClick;
					
					slot.transform.Translate(Vector3.right * (basic_slot_width + slot_margin) * col_counter);
					slot.transform.Translate(Vector3.down * (basic_slot_width + slot_margin) * row_counter);
					
					if (++col_counter > slot_col_count - 1)
					{
						col_counter = 0;
						row_counter++;
					}
					
					slot_obj_list.Add(slot.gameObject);
				}
			}
		}

		// Measured after all slots exist, so scrolling covers every row.
		scroll_area.ContentLength = scroll_area.MeasureContentLength();
		basic_slot.gameObject.SetActive(false);
			
		//해당 슬롯의 데이터를 뿌려준다.
		if (slot_obj_list.Count > 0)
		{
			// With no selection the first slot is shown. Otherwise the current preview is rebuilt,
			// so the panel is redrawn after a sale or use.
			if (bag_item == null)
			{
				KpSlot item = (slot_obj_list[0] as GameObject).GetComponent<KpSlot>();
				RefreshItemGroup(item.item.GetComponent<BagItem>());
			}
			else
			{
				RefreshItemGroup(bag_item);
			}
		}
		
		// Exactly one of the detail panel and the empty notice is visible.
		item_group.SetActive((slot_obj_list.Count > 0));
		empty_group.SetActive((slot_obj_list.Count <= 0));
	}

	//PRIVATE METHODS
	//--------------------------------------------
	private void OnButtonClick(tk2dUIItem item)
	{
		if (item == close_button)
		{
			Destroy(gameObject);
		}
		else if (item == sell_button)
		{
			KpMessageBox.Show(yn_box, KpExtendedMethod.Tr("SELL"), 
				KpExtendedMethod.Tr("ARE_YOU_SURE_SELL") + "`[" + KpExtendedMethod.Tr("PRICE") + " : " + bag_item.sell_price + "G]", Sell);
		}
		else if (item == use_button)
		{
			// Eggs and items share the use button, and the entry's type decides which path runs.
			if (bag_item.bag_item_type == BagItem.BagItemType.ITEM)
			{
				OnItemUseButtonClick();
			}
			else if (bag_item.bag_item_type == BagItem.BagItemType.EGG)
			{
				TamagoBox tb = Instantiate(tamago_box.gameObject).GetComponent<TamagoBox>();
				tb.Load(bag_item.egg.egg_id);
				// The TamagoBox is given a reference back to this bag.
				tb.bag = this;
			}
		}
	}
	
	private void OnItemUseButtonClick()
	{
		// A temporary pet instance is read only for its state. Its renderer is turned off so it is
		// not drawn, and it is destroyed at the end of the method whichever branch runs.
		Monster monster = Monster.GetMonster(GameDB.PetId);
		monster.GetComponent<Renderer>().enabled = false;
		
		Item _item = bag_item.item;
		
		// The checks run in order. A pet collar is redirected first. Revive items are then refused
		// in battle or on a living pet, and other items are refused on a fainted pet.
		if (_item.pet_collar > 0)
		{
			KpMessageBox.Show(ok_box, _item.item_name, KpExtendedMethod.Tr("PLEASE_USE_PET_COLLAR_IN_COLLECTION_SCENE"));
		}
		else if (_item.is_revive_item && Application.loadedLevelName.Equals("BattleScene"))
		{
			KpMessageBox.Show(ok_box, _item.item_name, KpExtendedMethod.Tr("CAN_NOT_USE_WHILE_BATTLE"));
		}
		else if (_item.is_revive_item && monster.curr_hp > 0)
		{
			KpMessageBox.Show(ok_box, _item.item_name, KpExtendedMethod.Tr("CANNOT_USE_NOW"));
		}
		else if (!_item.is_revive_item && monster.curr_hp <= 0)
		{
			KpMessageBox.Show(ok_box, _item.item_name, KpExtendedMethod.Tr("CANNOT_USE_NOW")
				+ " " + KpExtendedMethod.Tr("REQUIRE_REVIVE_MSG"));
		}
		else
		{
			string msg;
			
			// Korean puts the quoted name before the translated question; other languages add it
			// after, followed by a question mark.
			if (Language.CurrentLanguage() == LanguageCode.KO)
			{
				msg = "'" + monster.monster_name + "'" + KpExtendedMethod.Tr("ARE_YOU_SURE_USE_TO_THIS_MONSTER");
			}
			else
			{
				msg = KpExtendedMethod.Tr("ARE_YOU_SURE_USE_TO_THIS_MONSTER") + " '" + monster.monster_name + "'?";
			}
			
			KpMessageBox.Show(yn_box, _item.item_name, msg, UseItem);
		}
		Destroy(monster.gameObject);
	}
	
	//YESORNO BOX OK BUTTON CLICK EVENT
	//판매
	private void Sell()
	{
		// Gold is added at the preview's price for one unit, and the preview's count drops by one
		// before Refresh, which removes the preview once it reaches 0.
		GameDB.gold += bag_item.sell_price;
		--bag_item.remain_count;

		if (KpDB.SoundOn)
		{
			AudioSource.PlayClipAtPoint(cash_sound, transform.position);
		}

		Refresh();
		
		if (global_info_bar != null)
		{
			global_info_bar.Refresh();
		}
	}

	//OnSlotClick
	private void OnSlotClick(GameObject clicked_item)
	{
		RefreshItemGroup(clicked_item.GetComponent<BagItem>());
	}
	
	private void RefreshItemGroup(BagItem item)
	{
		item_group.SetActive(true);
		if (bag_item != null)
		{
			// Unity's Destroy takes effect at the end of the frame. So when Refresh passes
			// bag_item itself in here, it can still be cloned on the next line.
			Destroy(bag_item.gameObject);
		}
		bag_item = Instantiate(item.gameObject).GetComponent<BagItem>();
		KpHelper.SetTransformContanierItem(item_container, bag_item.gameObject, 0.95f);
		item_count_text.text = "x" + bag_item.remain_count;
		item_count_text.Commit();
		
		item_desc_box.Show(bag_item.bag_item_name + " : " + bag_item.desc);
	}
	
	private void UseItem()
	{
		Monster monster = Monster.GetMonster(GameDB.PetId);
		// The bars are set to the pet's values before Item.Use, with no animation, so the
		// animation can start from the old values.
		hp_bar.Set(monster.curr_hp, monster.full_hp, false);
		mp_bar.Set(monster.curr_mp, monster.full_mp, false);
		Destroy(monster.gameObject);

		bag_item.item.Use();
		
		anim_group.SetActive(true);
		// StartCoroutine runs the coroutine up to its first yield right away. So it reads bag_item
		// before Refresh below can destroy a preview whose count hit 0.
		StartCoroutine(_PlayItemAnim());
		
		if (on_item_use != null)
		{
			on_item_use(bag_item.item);
		}
		
		Refresh();
	}
	
	private IEnumerator _PlayItemAnim()
	{
		//1.2초 동안 아이템 사용 애니메이션 하고 닫아준다.
		
		if (KpDB.SoundOn)
		{
			AudioSource.PlayClipAtPoint(item_sound, transform.position);
		}

		Item item = Item.GetItem(bag_item.item.item_id);
		KpHelper.SetTransformContanierItem(anim_item_container, item.gameObject, 0.95f);
		Monster pet = Monster.GetMonster(GameDB.PetId);
		KpHelper.SetTransformContanierItem(anim_monster_container, pet.gameObject, 0.95f);
		// Only the bar for a stat the item restores is animated.
		hp_bar.Set(pet.curr_hp, pet.full_hp, (item.hp > 0));
		mp_bar.Set(pet.curr_mp, pet.full_mp, (item.mp > 0));
		
		// 1.2 / 0.04 rounds to 30 steps, each turning the item 30 degrees with a 0.03 second wait
		// between steps.
		for (int i = 0; i < Mathf.RoundToInt(1.2f / 0.04f); ++i)
		{
			item.gameObject.transform.Rotate(Vector3.forward * 30.0f);
			
			yield return new WaitForSeconds(0.03f);
		}
		
		Destroy(item.gameObject);
		Destroy(pet.gameObject);
		anim_group.SetActive(false);
		
		if (on_item_anim_done != null)
		{
			on_item_anim_done();
		}
	}
}
