/*
 * Pet room screen. It lists every occupied pet-box slot as a cloned MonsterSlot stacked downward,
 * shows the selected pet's stats, and runs a live countdown revive bar for a dead pet. Awake first
 * revives any pet whose wait has passed, then builds the slots. LoadSlots ends by calling
 * RefreshPet, which swaps the displayed Monster object and chooses between the stats panel and the
 * countdown coroutine. The buttons open a greeting that hides the rest of the UI, close it again,
 * or release the shown pet after a confirm.
 */
using UnityEngine;
using System.Collections;

public class PetAgitController : MonoBehaviour {
	
	public tk2dUIScrollableArea pet_box_scroll;
	public MonsterSlot basic_slot;
	public KpMessageBox yn_box;
	public KpMessageBox ok_box;

	private GlobalInformationBar global_info_bar;
	private GlobalNavigationBar global_navi_bar;

	private Vector3 basic_slot_origin_pos;
	private Monster pet;
	/// <summary>
	/// Holds the clones made by LoadSlots. They are destroyed and the list is cleared on each
	/// reload, so old slots do not pile up.
	/// </summary>
	private ArrayList slot_obj_list = new ArrayList();
	private float slot_margin = 0.05f;
	public GameObject pet_box_group;
	public GameObject monster_info_group;
	public GameObject monster_container;
	private bool stop_play_revive_bar;

	public KpMessageBox greet_box;
	public tk2dUIItem greet_button;
	public tk2dUIItem greet_stop_button;
	public BattleTypeIcon battle_type_icon;
	public tk2dTextMesh level_text;
	public tk2dTextMesh name_text;
	public tk2dTextMesh attack_text;
	public tk2dTextMesh defence_text;
	public KpProgressBar exp_bar;
	public KpProgressBar hp_bar;
	public KpProgressBar mp_bar;
	public KpMessageBox skill_box;
	public tk2dUIItem tame_stop_button;
	public KpProgressBar revive_bar;

	void Awake () {
		AdmobAd.Instance().ShowBannerAd();
		
		KpSkippableInterstitialAd.TryShowInsterstitialAd(6);
		
		global_info_bar = GameObject.FindWithTag("GIB").GetComponent<GlobalInformationBar>();
		global_navi_bar = GameObject.FindWithTag("GNB").GetComponent<GlobalNavigationBar>();
		
		global_navi_bar.on_bag_item_use = OnBagItemUse;

		greet_box.gameObject.SetActive(false);

		// Saved because LoadSlots moves the template back here before each rebuild.
		basic_slot_origin_pos = basic_slot.transform.position;

		// Runs before LoadSlots, so the slots and shown pet are loaded after any due revives.
		AllMonsterReviveCheck();

		LoadSlots();
	}

	void OnEnable () {
		greet_button.OnClickUIItem += OnButtonClick;
		greet_stop_button.OnClickUIItem += OnButtonClick;
		tame_stop_button.OnClickUIItem += OnButtonClick;
	}
	void OnDisable () {
		greet_button.OnClickUIItem -= OnButtonClick;
		greet_stop_button.OnClickUIItem -= OnButtonClick;
		tame_stop_button.OnClickUIItem -= OnButtonClick;
	}
	void OnButtonClick (tk2dUIItem item) {
		if(item == greet_button) {
			// The greeting only plays for a living pet. It hides both bars and both groups until
			// the stop button restores them.
			if(pet.curr_hp > 0) {
				global_info_bar.gameObject.SetActive(false);
				global_navi_bar.gameObject.SetActive(false);
				pet_box_group.SetActive(false);
				monster_info_group.SetActive(false);
				greet_box.PlayTypeWriter(pet.monster_name + " : " + pet.greet);
			}
		}
		else if(item == greet_stop_button) {
			global_info_bar.gameObject.SetActive(true);
			global_navi_bar.gameObject.SetActive(true);
			pet_box_group.SetActive(true);
			monster_info_group.SetActive(true);
			greet_box.gameObject.SetActive(false);
		}
		else if(item == tame_stop_button) {
			// The last remaining pet cannot be released.
			if(GameDB.ReadPetCount() <= 1) {
				KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("STOP_TAME"),KpExtendedMethod.Tr("CANNOT_STOP_TAME"));
			}
			else {
				KpMessageBox.Show(yn_box,KpExtendedMethod.Tr("STOP_TAME"),"[" + pet.monster_name + "] " + KpExtendedMethod.Tr("ARE_YOU_SURE_STOP_TAME"),StopTame);
			}
		}
	}

	/// <summary>
	/// Takes the first occupied slot holding a different pet as the new current pet, then empties
	/// the released pet's slot and rebuilds. For example, box [5, 8, 0] releasing 5 gives
	/// next_pet_id 8, slot 1 becomes 0 and PetId becomes 8. If no other pet is found, PetId becomes
	/// 0.
	/// </summary>
	void StopTame () {
		int next_pet_id = 0;
		for(int i=0; i<GameInfo.MAX_PET_SLOT_COUNT; i++) {
			int monster_id = GameDB.ReadFromPetBox(i+1);
			if(monster_id != 0 && monster_id != pet.monster_id) {
				next_pet_id = monster_id;
				break;
			}
		}

		for(int i=0; i<GameInfo.MAX_PET_SLOT_COUNT; i++) {
			if(GameDB.ReadFromPetBox(i+1) == pet.monster_id) {
				GameDB.WriteToPetBox(i+1,0);
				GameDB.PetId = next_pet_id;
				LoadSlots();
				break;
			}
		}
	}

	void OnBagItemUse () {
		RefreshPet(pet.monster_id);
		LoadSlots();
	}
	
	public void LoadSlots() {
		int pet_id = GameDB.PetId;
		
		// The template must be active while it is cloned so the copies start active. It is hidden
		// again after the loop.
		basic_slot.gameObject.SetActive(true);
		
		// Restores the template's saved position so every rebuild stacks from the same origin.
		basic_slot.transform.position = basic_slot_origin_pos;
		
		foreach(GameObject obj in slot_obj_list) {
			Destroy(obj);
		}
		
		slot_obj_list.Clear();
		
		int slot_sequence = 0;
		for(int i=0; i<GameInfo.MAX_PET_SLOT_COUNT; i++) {
			int monster_id = GameDB.ReadFromPetBox(i+1 );
			// Empty box entries (0 or below) are skipped and get no slot.
			if(monster_id <= 0) continue;
			
			GameObject new_slot_obj = Instantiate(basic_slot.gameObject,basic_slot.transform.position, basic_slot.transform.rotation) as GameObject;
			
			Monster new_monster = Monster.GetMonster(monster_id);
			new_slot_obj.GetComponent<MonsterSlot>().Load(new_monster);
				
			Vector3 new_pos = new_slot_obj.transform.position;
			float height = KpHelper.GetAnyHeight(new_slot_obj);
			
			// Clones move down by height plus margin times their order among occupied entries, so
			// empty entries leave no gaps. With height 0.4, the second pet sits 0.45 below the
			// first.
			new_pos.y -= (height + slot_margin) * slot_sequence++;
			
			new_slot_obj.transform.position = new_pos;
			new_slot_obj.transform.parent = basic_slot.gameObject.transform.parent;
			
			// The slot of the current pet is marked as clicked.
			if(monster_id == pet_id) {
				new_slot_obj.GetComponent<KpSlot>().SetAsClickedSlot();
			}
			
			new_slot_obj.GetComponent<MonsterSlot>().slot.on_click = OnPetClick;
			
			slot_obj_list.Add(new_slot_obj);
		}
		
		// Content length is remeasured after cloning so the scroll range fits the new list.
		pet_box_scroll.ContentLength = pet_box_scroll.MeasureContentLength();
		
		basic_slot.gameObject.SetActive(false);
		
		RefreshPet(pet_id);
	}
	
	void OnPetClick(GameObject clicked_monster_obj) {
		int monster_id = clicked_monster_obj.GetComponent<Monster>().monster_id;
		GameDB.PetId = monster_id;
		RefreshPet(monster_id);
	}
	
	/// <summary>
	/// Destroys the previously shown Monster object before fetching a new one, so this controller
	/// keeps one displayed pet. A dead pet has its renderer and info panel hidden and the revive
	/// bar shown. A living pet gets its stats filled in.
	/// </summary>
	void RefreshPet(int monster_id) {
		if(pet != null) Destroy(pet.gameObject);
		pet = Monster.GetMonster(monster_id);

		revive_bar.gameObject.SetActive(pet.curr_hp <= 0);
		monster_info_group.SetActive(pet.curr_hp > 0);
		pet.GetComponent<Renderer>().enabled = pet.curr_hp > 0;

		if(pet.curr_hp <= 0) {
			StartCoroutine(_PlayReviveBar());
		}
		else {
			RefreshPetInformations();
		}
	}

	/// <summary>
	/// For each occupied entry with a stored death time, compares the time passed with
	/// REVIVE_WAIT_MINUTE. With a 10-minute wait (600 s), a pet dead for 601 s has 0 or fewer
	/// seconds left and is revived. The temporary Monster object is then destroyed.
	/// </summary>
	void AllMonsterReviveCheck() {
		for(int i=0; i<GameInfo.MAX_PET_SLOT_COUNT; i++) {
			int monster_id = GameDB.ReadFromPetBox(i+1);
			if(monster_id <= 0) continue;

			string die_time_string = KpDB.ReadDieDateTimeString(monster_id,1);
			if(die_time_string != null && die_time_string.Length > 0) {
				
				System.DateTime die_date_time = System.DateTime.Parse(die_time_string);
				
				float pass_second = (float)(System.DateTime.Now - die_date_time).TotalSeconds;
				int wait_second = GameInfo.REVIVE_WAIT_MINUTE * 60;
				int remain_second = (int)(wait_second - pass_second);
				if(remain_second <= 0) {
					Monster monster = Monster.GetMonster(monster_id);
					monster.Revive ();
					Destroy(monster.gameObject);
				}
			}
		}
	}

	IEnumerator _PlayReviveBar() {
		// The pet is captured so the loop stops once RefreshPet swaps in another pet. That
		// prevents an old countdown from driving the bar.
		Monster curr_pet = pet;
		bool is_wait_done = false;
		
		string die_time_string = KpDB.ReadDieDateTimeString(pet.monster_id,1);
		
		// With no stored death time, the loop never runs and no revive happens here.
		if(die_time_string != null && die_time_string.Length > 0) {
			System.DateTime die_date_time = System.DateTime.Parse(die_time_string);
			
			int remain_second = 0;
			float pass_second = 0;
			int wait_second = GameInfo.REVIVE_WAIT_MINUTE*60;
			
			// Ticks once a second, updating the bar fill and the remaining-time text until the
			// wait runs out.
			while(true) {
				if(pet != curr_pet) break;
				
				pass_second = (float)(System.DateTime.Now - die_date_time).TotalSeconds;
				remain_second = (int)(wait_second - pass_second);
				
				if(remain_second <= 0) {
					is_wait_done = true;
					break;
				}
				
				revive_bar.SetValue(pass_second,wait_second,false);
				
				revive_bar.SetText(KpExtendedMethod.ToTimeStringFromSecond(remain_second));
				
				yield return new WaitForSeconds(1);
			}
		}
		
		// Revive runs only when the countdown finished for the same pet. RefreshPet then reloads
		// it and redraws the screen.
		if(is_wait_done) {
			//revive pet
			print ("Wait Done!!!! Revive!!1");
			curr_pet.Revive ();
			RefreshPet(pet.monster_id);
		}
		
	}

	void RefreshPetInformations() {
		pet.transform.position = monster_container.transform.position;
		pet.PlayFloat ();
		battle_type_icon.SetIcon(pet.battle_type);
		level_text.text = "Lv" + pet.level;
		level_text.Commit();
		name_text.text = pet.monster_name;
		name_text.Commit();
		attack_text.text = pet.curr_attack.ToString ();
		attack_text.Commit();
		defence_text.text = pet.curr_defence.ToString();
		defence_text.Commit();
		exp_bar.Set(pet.exp,pet.goal_exp,false);
		hp_bar.Set(pet.curr_hp,pet.full_hp,false);
		mp_bar.Set(pet.curr_mp,pet.full_mp,false);

		// Skill names are joined with a backquote between them, so three skills give "A`B`C" with
		// no trailing separator.
		string skill_desc_text = string.Empty;
		for(int i=0; i<pet.skill_ids.Length; i++) {
			skill_desc_text += KpExtendedMethod.Tr("SKILL_" + pet.skill_ids[i]);
			if(i < pet.skill_ids.Length - 1) skill_desc_text += "`";
		}
		skill_box.Show(skill_desc_text);
	}
}
