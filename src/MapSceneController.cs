/*
 * Map screen. It shows the banner and possibly an interstitial, loads the current pet into a slot,
 * and plays a revive bar while the pet's HP is zero or below. Each dungeon button opens an entry
 * dialog with localized text, best score and picture. Confirming checks HP, then level, then
 * stamina. Only when all three pass does it spend one stamina and load BattleScene with the chosen
 * dungeon id.
 */
using UnityEngine;

public class MapSceneController : MonoBehaviour {
	
	public KpLevelLoader level_loader;
	public MonsterSlot pet_slot;
	public ReviveBar revive_bar;
	public KpMessageBox yn_box;
	public KpMessageBox ok_box;
	public GameObject first_user_welcom_msg_box;
	public tk2dUIItem[] dungeon_buttons; 
	public KpMessageBox dungeon_enter_box;
	public tk2dTextMesh best_score_text;
	public tk2dSprite image_dungeon;
	public tk2dUIItem dungeon_enter_box_close_button;

	private Monster pet;
	private int curr_dungeon_id;
	private GlobalInformationBar global_info_bar;
	private GlobalNavigationBar global_navi_bar;

	void Awake() {
		AdmobAd.Instance().ShowBannerAd();

		if(GameInfo.IS_TEST_MODE) {
			GameDB.WriteRemainEggCount(1,10);
		}



		KpSkippableInterstitialAd.TryShowInsterstitialAd(6);

		global_info_bar = GameObject.FindWithTag("GIB").GetComponent<GlobalInformationBar>();
		global_navi_bar = GameObject.FindWithTag("GNB").GetComponent<GlobalNavigationBar>();

		// Using a bag item refreshes the pet slot and hides the revive bar once HP is positive.
		global_navi_bar.on_bag_item_use = OnBagItemUse;



		pet = Monster.GetMonster(KpDB.PetId);

		// A pet at zero or negative HP gets the revive bar, with OnRevivePet as its callback.
		// Otherwise the bar is hidden.
		if(pet.curr_hp <= 0) {
			revive_bar.on_revive = OnRevivePet; 
			revive_bar.Play(pet);
		}
		else {
			revive_bar.gameObject.SetActive(false);
		}




		pet_slot.Load(pet);
	}

	void OnRevivePet(int pet_id) {
		pet_slot.Refresh();
		revive_bar.gameObject.SetActive(false);
	}

	void OnBagItemUse() {
		pet_slot.Refresh ();
		if(pet.curr_hp > 0) revive_bar.gameObject.SetActive(false);
	}

	/// <summary>
	/// Handlers are added here and removed in OnDisable, so re-enabling the object does not attach
	/// them twice.
	/// </summary>
	void OnEnable () {
		foreach(tk2dUIItem item in dungeon_buttons) {
			item.OnClickUIItem += OnDungeonButtonClick;
		}
		dungeon_enter_box_close_button.OnClickUIItem += OnDungeonEnterBoxCloseButtonClick;
	}

	void OnDisable () {
		foreach(tk2dUIItem item in dungeon_buttons) {
			item.OnClickUIItem -= OnDungeonButtonClick;
		}
		dungeon_enter_box_close_button.OnClickUIItem -= OnDungeonEnterBoxCloseButtonClick;
	}

	void OnDungeonEnterBoxCloseButtonClick (tk2dUIItem button) {
		dungeon_enter_box.gameObject.SetActive(false);
	}

	void OnDungeonButtonClick (tk2dUIItem item) {
		// Dungeon ids are 1-based button positions. The third entry in dungeon_buttons gives id 3,
		// which is used for the DUNGEON_3 text keys, best score 3 and sprite "dungeon3".
		for(int i=0; i<dungeon_buttons.Length; i++) {
			if(dungeon_buttons[i] == item) {
				curr_dungeon_id = i+1;
				dungeon_enter_box.on_ok = OnDungeonEnterButtonClick;
				dungeon_enter_box.PlayTypeWriter(KpExtendedMethod.Tr("DUNGEON_" + curr_dungeon_id),KpExtendedMethod.Tr("DUNGEON_" + curr_dungeon_id + "_DESC"));
				best_score_text.text = GameDB.ReadBestScore(curr_dungeon_id).ToString();
				best_score_text.Commit ();
				image_dungeon.SetSprite ("dungeon" + curr_dungeon_id);
				break;
			}
		}
	}

	void OnDungeonEnterButtonClick () {
		dungeon_enter_box.gameObject.SetActive(false);

		// Required level rises by five per dungeon after the first: dungeon 1 needs 0 and dungeon
		// 3 needs 10.
		int require_dungeon_level = (curr_dungeon_id-1) * 5;

		if(pet.curr_hp <= 0) {
			KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("DUNGEON_" + curr_dungeon_id),KpExtendedMethod.Tr("REQUIRE_REVIVE_MSG"));
		}
		else if(pet.level < require_dungeon_level) {
			KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("DUNGEON_" + curr_dungeon_id),KpExtendedMethod.Tr("REQUIRE_DUNGEON_LEVEL_MSG") + require_dungeon_level);
		}
		else if(GameDB.stamina < 1) {
			KpMessageBox.Show(ok_box,KpExtendedMethod.Tr("DUNGEON_" + curr_dungeon_id),KpExtendedMethod.Tr("REQUIRE_STAMINA"));
		}
		else {
			GoDungeon();
		}
	}

	void GoDungeon() {
		GameDB.stamina --;

		string use_time_string = KpDB.ReadStaminaUseDateTimeString();
		// The stamina use time is recorded only when none is stored, so an existing timestamp is
		// kept.
		if(use_time_string == null || use_time_string.Length <= 0) KpDB.WriteStaminaUseDateTimeString(System.DateTime.Now);

		global_info_bar.RefreshStamina ();

		// Marks this dungeon as opened the first time it is entered.
		bool already_open = KpDB.ReadBool("stage_open_" + curr_dungeon_id,false);
		if(!already_open) KpDB.Write("stage_open_" + curr_dungeon_id,true);

		// The id is handed over through a static field before the scene load.
		DungeonBattleController.load_dungeon_id = curr_dungeon_id;
		level_loader.LoadLevel("BattleScene");
	}



}
