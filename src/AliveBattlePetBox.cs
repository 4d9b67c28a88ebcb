/*
 * Lists the player's living pets, other than the current one, in a four-column grid and shows a
 * preview of the selected pet. Load reads the pet box slots and clones a hidden template slot for
 * each monster that qualifies. It then selects the first slot. Each slot click goes to
 * OnSlotClick, which swaps the preview clone and fills in the name, type icon and bars. The change
 * button hands that preview monster to on_monster_click and closes the box, while the close button
 * just destroys it.
 */
using UnityEngine;
using System.Collections;

public class AliveBattlePetBox : MonoBehaviour 
{
	public delegate void OnMonsterClick(Monster mon);
	/// <summary>
	/// The caller sets this before the change button is pressed; if it stays null, the change
	/// button only closes the box.
	/// </summary>
	public OnMonsterClick on_monster_click;
	
	public GameObject change_group;
	public GameObject empty_group;
	public tk2dUIScrollableArea scroll_area;
	public MonsterSlot basic_slot;
	public GameObject slot_container;
	
	public BattleTypeIcon battle_type_icon;
	public tk2dTextMesh mon_name_text;
	public KpProgressBar exp_bar;
	public KpProgressBar hp_bar;
	public KpProgressBar mp_bar;
	public tk2dUIItem change_button;
	public tk2dUIItem close_button;
	
	public GameObject monster_container;
	
	/// <summary>
	/// Saved in Awake so each Load can move the template back before cloning, because clones are
	/// spawned at the template's current position.
	/// </summary>
	private Vector3 origin_basic_slot_pos;
	/// <summary>
	/// The preview clone currently shown in monster_container; every slot click replaces it.
	/// </summary>
	private Monster monster;
	
	private int slot_col_count = 4;
	private float slot_margin = 0.05f;
	
	ArrayList slot_obj_list = new ArrayList();
	
	void Awake()
	{
		origin_basic_slot_pos = basic_slot.transform.position;
		
		Load();
	}

	void OnEnable()
	{
		change_button.OnClickUIItem += OnButtonClick;
		close_button.OnClickUIItem += OnButtonClick;
	}
	
	void OnDisable()
	{
		change_button.OnClickUIItem -= OnButtonClick;
		close_button.OnClickUIItem -= OnButtonClick;
	}
	
	//PRIVATE METHODS
	//---------------------------------------------------------

	private void OnButtonClick(tk2dUIItem button)
	{
		if (button == change_button)
		{
			if (on_monster_click != null)
			{
				on_monster_click(monster);
			}
			Destroy(gameObject);
		}
		else if (button == close_button)
		{
			Destroy(gameObject);
		}
	}

	//PUBLIC METHODS
	//---------------------------------------------------------


	public static int GetAlivePetCount()
	{
		int count = 0;
		for (int i = 0; i < GameInfo.MAX_PET_SLOT_COUNT; ++i)
		{
			// Box slots are numbered from 1, so index i reads slot i + 1. Empty slots hold 0, and
			// the current pet is skipped.
			int mon_id = GameDB.ReadFromPetBox(i + 1);
			if (mon_id > 0 && mon_id != GameDB.PetId)
			{
				//monster alive?
				int hp = KpDB.ReadInt("mon" + mon_id + "_1_curr_hp", 1);
				if (hp > 0)
				{
					++count;
				}
			}
		}
		return count;
	}
	
	public void Load()
	{
		if (GetAlivePetCount() > 0)
		{
			change_group.SetActive(true);
			empty_group.SetActive(false);
			
			// The template is switched on while cloning so the copies start active, and it is
			// hidden again at the end.
			basic_slot.gameObject.SetActive(true);
			basic_slot.transform.position = origin_basic_slot_pos;
			
			// Old slot objects are destroyed before rebuilding, so a second Load does not stack a
			// second grid on the first.
			foreach (GameObject obj in slot_obj_list)
			{
				Destroy(obj);
			}
			slot_obj_list.Clear();
			MakeCollection();
			
			if (slot_obj_list.Count > 0)
			{
				KpSlot item = (slot_obj_list[0] as GameObject).GetComponent<KpSlot>();
				OnSlotClick(item.item);
				// Content length is measured again after the slots exist, so the scroll range
				// matches the new row count.
				scroll_area.ContentLength = scroll_area.MeasureContentLength();
			}
			
			basic_slot.gameObject.SetActive(false);
		}
		else
		{
			change_group.SetActive(false);
			empty_group.SetActive(true);
		}
	}
	
	//슬롯 데이터 리프레쉬(UI 리프레쉬), 갯수 리프레쉬 X
	public void Refresh()
	{
		// Only updates slots that already exist; call Load to add or remove slots after the pet
		// box changes.
		for (int i = 0; i < slot_obj_list.Count; ++i)
		{
			MonsterSlot slot = (slot_obj_list[i] as GameObject).GetComponent<MonsterSlot>();
			slot.Refresh();
		}
	}

	//PRIVATE METHODS

	private void MakeCollection()
	{
		float basic_slot_width = KpHelper.GetAnyWidth(basic_slot.gameObject);
		
		int col_counter = 0;
		int row_counter = 0;

		int curr_id = GameDB.PetId;
		for (int box_idx = 0; box_idx < GameInfo.MAX_PET_SLOT_COUNT; ++box_idx)
		{
			int mon_id = GameDB.ReadFromPetBox(box_idx + 1);
			
			if (mon_id > 0)
			{
				print("MONSTER_" + mon_id);
			}
			
			if (mon_id > 0 && mon_id != curr_id)
			{
				//monster alive?
				int hp = KpDB.ReadInt("mon" + mon_id + "_1_curr_hp", 1);
				
				if (hp > 0)
				{
					//monster data에는 CONTEXT 데이터가 포함되지 않았다는 것을 확인할 것.
					//monster data의 context 데이터는 필요할 때, 따로 LOAD해야 한다.
					Monster monster = Monster.GetMonster(mon_id);
					
					GameObject obj = (Instantiate(basic_slot.gameObject, basic_slot.transform.position, Quaternion.identity) as GameObject);
					
					MonsterSlot slot = obj.GetComponent<MonsterSlot>();
					
					slot.gameObject.transform.parent = slot_container.transform;
					
					slot.Load(monster);
					slot.slot.on_click = OnSlotClick;
					
					// Each slot moves one slot width plus the 0.05 margin per column and per row.
					// With a width of 1.0, the third slot in a row (col 2) moves 2.1 to the right.
					slot.transform.Translate(Vector3.right * (basic_slot_width + slot_margin) * col_counter);
					slot.transform.Translate(Vector3.down * (basic_slot_width + slot_margin) * row_counter);
					
					// After the fourth column (index 3) the counter wraps, so the fifth pet starts
					// row 1 at column 0.
					if (++col_counter > slot_col_count - 1)
					{
						col_counter = 0;
						row_counter++;
					}
					
					slot_obj_list.Add(slot.gameObject);
				}
			}
		}
	}

	private void OnSlotClick(GameObject item)
	{
		if (monster != null)
		{
			// The previous preview is destroyed first, so only one clone sits in the container.
			Destroy(monster.gameObject);
		}

		// The clicked slot's object is cloned rather than moved, which leaves the grid slot in
		// place.
		monster = Instantiate(item).GetComponent<Monster>();
		KpHelper.SetTransformContanierItem(monster_container, monster.gameObject, 0.9f);
		
		battle_type_icon.SetIcon(monster.battle_type);
		// For example, level 5 gives "Lv5. " followed by the monster's name.
		mon_name_text.text = "Lv" + monster.level + ". " + monster.monster_name;
		mon_name_text.Commit();
		exp_bar.Set(monster.exp, monster.goal_exp, false);
		hp_bar.Set(monster.curr_hp, monster.full_hp, false);
		mp_bar.Set(monster.curr_mp, monster.full_mp, false);
	}
}
