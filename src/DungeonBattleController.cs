/*
 * Runs one step of a dungeon run: the player's pet walks in, then a random event either ends the
 * step empty, offers a free reward, or starts a turn-based fight against a random enemy. The fight
 * alternates turns through ToggleTurn, with both sides' skills ending in OnSkillPlayDone, which
 * applies HP/MP changes and decides win, loss or next turn. Rewards are claimed one button at a
 * time, and the continue/exit buttons appear only once every pending reward field is zero. Static
 * counters (meter, score, win_count, gold sum, quest counters) carry across reloads of the battle
 * scene and are reset only in ExitBattle.
 */
using AdmobAdLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Holoville.HOTween;

public class DungeonBattleController : MonoBehaviour
{
	public const string REWARD_ZONE_ID = "rewardedVideo";
	/// <summary>
	/// Dungeon to explore, 1-based; it picks the background, scales gold and EXP rewards and
	/// selects enemies and eggs.
	/// </summary>
	public static int load_dungeon_id = 1;

	/// <summary>
	/// Percent weights for the exploration roll in StartRandomGameMode, applied cumulatively in
	/// this order, with the remainder (60%) starting a battle.
	/// </summary>
	private static readonly int EMPTY_DUNGEON_CHANCE = 10;
	private static readonly int EMPTY_GOLD_CHANCE = 20;
	private static readonly int EMPTY_ITEM_CHANCE = 5;
	private static readonly int EMPTY_GIFT_CHANCE = 5;
	/// <summary>
	/// Every fifth battle of a run is a boss battle; see is_boss_time.
	/// </summary>
	private static readonly int WIN_COUNT_FOR_BOSS_TIME = 5;

	/// <summary>
	/// Percent weights for the extra drop after a win, applied cumulatively; the boss egg weight
	/// replaces the normal egg weight in boss battles.
	/// </summary>
	private static readonly int REWARD_EGG_CHANCE = 25;
	private static readonly int REWARD_ITEM_CHANCE = 5;
	private static readonly int REWARD_GIFT_CHANCE;
    private static readonly int REWARD_BOSS_EGG_CHANCE = 40;

	public KpLevelLoader level_loader;
	public Bag bag;
	public AliveBattlePetBox alive_pet_box;
	public QuestRewardBox quest_reward_box;
	public KpMessageBox yn_box;
	public KpMessageBox ok_box;

	public GameObject battle_ui_group;
	public GameObject battle_button_group;
	public GameObject ending_box;

	public GameObject boss_env_group;
	public GameObject battle_type_judge_group;

	public tk2dTextMesh meter_text;
	public tk2dTextMesh gold_text;
	public tk2dTextMesh player_name_text;
	public tk2dTextMesh enemy_name_text;

	public KpProgressBar player_hp_bar;
	public KpProgressBar player_mp_bar;
	public KpProgressBar player_exp_bar;
	public KpProgressBar enemy_hp_bar;

	public BattleTypeIcon player_battle_type_icon;
	public BattleTypeIcon enemy_battle_type_icon;

	public KpMessageBox dungeon_title_box;
	public KpMessageBox battle_msg_box;
	public DamageText skill_damage_text;
	public DamageText reward_damage_text;
	public DamageText level_up_damage_text;
	public KpMessageBox gift_msg_box;
	public tk2dSprite gift_msg_box_gift_img;
	public tk2dTextMesh gift_msg_box_gift_count;

	public BattleTypeIcon battle_type_icon_player_for_judge;
	public BattleTypeIcon battle_type_icon_enemy_for_judge;
	public GameObject judge_icon_gt;
	public GameObject judge_icon_lt;
	public GameObject judge_icon_eq;

	public GameObject player_slot;
	public GameObject enemy_slot;
	public GameObject enemy_stat_box;
	
	public tk2dUIItem bag_button;
	public tk2dUIItem escape_button;
	public tk2dUIItem change_button;
	public SkillButton[] skill_buttons;
	public tk2dUIItem exit_button;
	public tk2dUIItem continue_button;

	public tk2dUIItem reward_exp_button;
	public tk2dUIItem reward_gold_button;
	public tk2dUIItem reward_egg_button;
	public tk2dUIItem reward_item_button;
	public tk2dUIItem reward_gift_button;
	public tk2dSlicedSprite reward_egg_sprite;
	public tk2dSlicedSprite reward_item_sprite;
	public tk2dSlicedSprite reward_gift_sprite;

	public tk2dTextMesh ending_score_text;
	public tk2dTextMesh ending_bonus_gold_text;
	public tk2dUIItem ending_ok_button;
	public GameObject best_score_indicator;

	public GameObject[] backgrounds;

	public AudioClip player_apprear_sound;
	public AudioClip battle_button_show_sound;
	public AudioClip reward_alert_sound;
	public AudioClip celebrate_sound;
	public AudioClip level_up_sound;

	public GameObject effect_level_up;

	private delegate void WaitAndRunCallback();
	/// <summary>
	/// Starts false, so the first ToggleTurn after StartBattle hands the first move to the player.
	/// </summary>
	private bool is_player_turn = false;
	private Monster player = null;
	private Monster enemy = null;
	/// <summary>
	/// Set by ToggleTurn and read by skills and OnSkillPlayDone; they always point at the two
	/// opposite combatants.
	/// </summary>
	private Monster attacker = null;
	private Monster defender = null;
	private Skill[] enemy_skills = null;

	/// <summary>
	/// Pending rewards; zero means nothing pending, and OnRewardGet relies on all five being zero
	/// to offer continuing.
	/// </summary>
	private int reward_gold = 0;
	private int reward_exp = 0;
	private int reward_item_id = 0;
	private int reward_egg_id = 0;
	private int reward_gift_id = 0;

	private Bag temp_bag = null;

	private Camera cam = null;
	private KpMusicPlayer music_player = null;

	/// <summary>
	/// Ids of pets that fought in this scene and have not fainted; the EXP reward is split evenly
	/// among them.
	/// </summary>
	private ArrayList party_pet_id_list = new ArrayList();
	/// <summary>
	/// Run-wide state kept in statics so it survives the scene reload done by the continue button;
	/// ExitBattle resets it.
	/// </summary>
	public static int meter = 0;
	public static int score = 0;
	public static int win_count = 0;
	public static int reward_gold_sum = 0;

	public static int boss_kill_count_for_quest_3 = 0;
	public static int monster_change_count_for_quest_4 = 0;

	private bool is_boss_time
	{
		// True when the battle about to be fought, or just won, is a multiple of five; e.g.
		// win_count 4 gives (4+1) % 5 == 0, so the fifth battle is a boss. Zero wins never count.
		get { return WIN_COUNT_FOR_BOSS_TIME <= 1 || (win_count > 0 && (win_count + 1) % WIN_COUNT_FOR_BOSS_TIME == 0); }
	}

	/// <summary>
	/// Runs callback after wait seconds through a coroutine, used to pace messages and turn
	/// changes.
	/// </summary>
	private void WaitAndRun(float wait, WaitAndRunCallback callback)
	{
		StartCoroutine( _WaitAndRun(wait, callback) );
	}

	private IEnumerator _WaitAndRun(float wait, WaitAndRunCallback callback)
	{
		yield return new WaitForSeconds(wait);
		callback();
	}

	private void Awake() 
	{
		// Shows the banner ad, then caches the camera (for shake) and the music player, both
		// located by tag.
		AdmobAd.Instance().ShowBannerAd();
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		music_player = GameObject.FindWithTag("MUSIC_PLAYER").GetComponent<KpMusicPlayer>();
	}

	private void OnEnable() 
	{
		// Subscriptions here and removals in OnDisable mirror each other so re-enabling never
		// doubles a handler.
		exit_button.OnClickUIItem += OnButtonClick;
		continue_button.OnClickUIItem += OnButtonClick; 
		ending_ok_button.OnClickUIItem += OnButtonClick; 
		bag_button.OnClickUIItem += OnButtonClick; 
		escape_button.OnClickUIItem += OnButtonClick; 
		change_button.OnClickUIItem += OnButtonClick; 
		reward_gold_button.OnClickUIItem += OnRewardButtonClick; 
		reward_exp_button.OnClickUIItem += OnRewardButtonClick; 
		reward_item_button.OnClickUIItem += OnRewardButtonClick; 
		reward_egg_button.OnClickUIItem += OnRewardButtonClick; 
		reward_gift_button.OnClickUIItem += OnRewardButtonClick;
	}

	private void OnDisable() 
	{
		exit_button.OnClickUIItem -= OnButtonClick;
		continue_button.OnClickUIItem -= OnButtonClick; 
		ending_ok_button.OnClickUIItem -= OnButtonClick; 
		bag_button.OnClickUIItem -= OnButtonClick; 
		escape_button.OnClickUIItem -= OnButtonClick; 
		change_button.OnClickUIItem -= OnButtonClick; 
		reward_gold_button.OnClickUIItem -= OnRewardButtonClick; 
		reward_exp_button.OnClickUIItem -= OnRewardButtonClick; 
		reward_item_button.OnClickUIItem -= OnRewardButtonClick; 
		reward_egg_button.OnClickUIItem -= OnRewardButtonClick; 
		reward_gift_button.OnClickUIItem -= OnRewardButtonClick; 
	}

	/// <summary>
	/// Per-frame loop that shows only the active side's turn marker and spins it 4 degrees each
	/// frame; it never exits and is started again by every LoadBattle.
	/// </summary>
	private IEnumerator _PlaySlotRotation()
	{
		while(true)
		{
			yield return null;
			player_slot.SetActive(is_player_turn);
			enemy_slot.SetActive(!is_player_turn);

			if(is_player_turn)
				player_slot.transform.Rotate(Vector3.forward * 4); 
			else
				enemy_slot.transform.Rotate(Vector3.forward * 4); 
		}
	}

	private void Start()
	{
		Load();
		print ("is boss time :" + is_boss_time);
	}

	/// <summary>
	/// Each scene load is one step of the run: hide battle UI, advance the meter (first step shows
	/// 1M), show the pet and begin the explore animation, which ends in StartRandomGameMode.
	/// </summary>
	public void Load()
	{
		battle_ui_group.SetActive(false);
		battle_button_group.SetActive(false);
		boss_env_group.SetActive(false);
		skill_damage_text.gameObject.SetActive(false);
		reward_damage_text.gameObject.SetActive(false);
		exit_button.gameObject.SetActive(false);
		continue_button.gameObject.SetActive(false);

		player_slot.SetActive(false);
		enemy_slot.SetActive(false);

		meter++;

		RefreshTopInforBar();
		LoadPet();

		GameObject new_quest_reward_box = Instantiate(quest_reward_box.gameObject);
		// Quest check with id 1, run on every step of exploration.
		new_quest_reward_box.GetComponent<QuestRewardBox>().GiveQuestEggsIfQuestSuccess(new int[] { 1 });
		PlayExplore();
	}

	/// <summary>
	/// Replaces the current player object with a fresh one for GameDB.PetId, places it on the
	/// player slot and binds one skill button per skill id, in order.
	/// </summary>
	private void LoadPet()
	{
		if(player != null)
			Destroy(player.gameObject);
		
		player = Monster.GetMonster(GameDB.PetId);
		player.tag = "PLAYER";
		
		Vector3 pos = player_slot.transform.position;
		pos.y += KpHelper.GetHeight(player.gameObject) * 0.5f;
		pos.z = -20;
		player.transform.position = pos;

		// A pet is added once however often it is swapped in, so it gets one EXP share.
		if(!party_pet_id_list.Contains(player.monster_id))
			party_pet_id_list.Add(player.monster_id);
		
		player.gameObject.AddComponent<PlayerMotionController>();
		
		for(int i = 0; i < player.skill_ids.Length; i ++)
		{
			int skill_id = player.skill_ids[i];
			skill_buttons[i].Load(skill_id);
			skill_buttons[i].on_click = OnSkillButtonClick;
		}
	}

	/// <summary>
	/// One roll of 0..99 against cumulative thresholds: 0-9 empty, 10-29 gold, 30-34 item, 35-39
	/// gift, 40-99 battle.
	/// </summary>
	private void StartRandomGameMode()
	{
		int roll = UnityEngine.Random.Range(0, 100);
		print (roll);
		int ratio = 0;

		if(roll < (ratio += EMPTY_DUNGEON_CHANCE))
		{
			battle_msg_box.on_ok = ShowContinueButtonGroup;
			battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("EMPTY_DUNGEON_MSG"));
		}
		else if(roll < (ratio += EMPTY_GOLD_CHANCE))
		{
			enemy_slot.SetActive(true);
			PlaySound(reward_alert_sound);

			// Upper bound is exclusive; e.g. dungeon 2 at meter 3 gives 10..29 plus 3, i.e. 13..32
			// gold.
			reward_gold = UnityEngine.Random.Range(load_dungeon_id * 5, load_dungeon_id * 15) + meter;
			reward_gold_button.gameObject.SetActive(true);
		}
		else if(roll < (ratio += EMPTY_ITEM_CHANCE))
		{
			enemy_slot.SetActive(true);
			PlaySound(reward_alert_sound);
			
			reward_item_id = GetRandomRewardItemId();
			reward_item_sprite.SetSprite("battle_item_" + reward_item_id);
			reward_item_button.gameObject.SetActive(true);
		}
		else if(roll < (ratio += EMPTY_GIFT_CHANCE))
		{
			enemy_slot.SetActive(true);
			PlaySound(reward_alert_sound);
			
			reward_gift_id = GetRandomRewardGiftId();
			reward_gift_button.gameObject.SetActive(true);
		}
		else
		{
			LoadBattle();
		}
	}

	/// <summary>
	/// Battle entry: the enemy must exist before the stat bars are drawn, and _PlayEnemyAppear ends
	/// by calling StartBattle.
	/// </summary>
	private void LoadBattle()
	{
		LoadEnemy();
		battle_ui_group.SetActive(true);
		RefreshEnemyStatBar();
		RefreshPlayersStatBar();
		StartCoroutine(_PlayEnemyAppear());
		StartCoroutine(_PlaySlotRotation());
	}

	private void RefreshEnemyStatBar()
	{
		// Places the enemy stat box above the enemy's top edge, capped at y 2.34 so tall enemies
		// keep it in view.
		float slot_pos_y = enemy_slot.GetComponent<Renderer>().bounds.center.y;
		float enemy_hegiht = enemy.GetComponent<Renderer>().bounds.size.y;
		float enemy_top_y = slot_pos_y + enemy_hegiht;

		float stat_box_height = enemy_stat_box.GetComponent<Renderer>().bounds.size.y;
		float stat_box_y = enemy_top_y + stat_box_height;

		if(stat_box_y > 2.34f)
			stat_box_y = 2.34f;

		Vector3 pos = enemy_stat_box.transform.position;
		pos.y = stat_box_y;
		enemy_stat_box.transform.position = pos;
	}

	private void StartBattle()
	{
		// The player's first turn begins only once the start message is confirmed.
		battle_msg_box.on_ok = ToggleTurn;
		battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("BATTLE_START_MSG"));
	}

	/// <summary>
	/// With show false, only the battle group is visible and its buttons are hidden, which blocks
	/// input during skill animations and enemy turns.
	/// </summary>
	private void ShowBattleButtons(bool show = true)
	{
		battle_msg_box.on_ok = null;
		battle_msg_box.gameObject.SetActive(false);
		
		battle_ui_group.SetActive(true);
		battle_button_group.SetActive(true);
		change_button.gameObject.SetActive(show);
		escape_button.gameObject.SetActive(show);
		bag_button.gameObject.SetActive(show);
		
		for(int i = 0; i < skill_buttons.Length; i ++)
		{
			GameObject skill_button = skill_buttons[i].gameObject;
			skill_button.SetActive(show);
			
			if(show)
			{
				// Even-index buttons start one width to the left and odd ones to the right, then
				// tween back over 0.2 s to their original spot.
				float object_width = KpHelper.GetAnyWidth(skill_button);
				int dir = i % 2 == 0 ? -1 : 1;
				skill_button.transform.Translate(Vector3.right * object_width * dir);
				
				Vector3 target_pos = skill_button.transform.position;
				target_pos.x += (object_width * dir) * -1;
				
				HOTween.To(skill_button.transform, 0.2f, new TweenParms().Prop("position", target_pos));
			}
		}
		
		if(show)
			PlaySound(battle_button_show_sound);
	}

	/// <summary>
	/// Spawns an enemy for the current dungeon, boss or not, with level drawn from half the meter
	/// to just under it; e.g. meter 6 gives 3..5, and meter 1 gives 0, which is raised to 1.
	/// </summary>
	private void LoadEnemy()
	{
		enemy = Monster.GetRandomEnemy(load_dungeon_id, is_boss_time);
		enemy.tag = "ENEMY";

		enemy.level = UnityEngine.Random.Range((int)(meter * 0.5f), meter);
		if(enemy.level == 0) enemy.level = 1;

		print ("enemy.level : " + enemy.level);
		// Starts at full HP; full_hp is read after the level is set.
		enemy.curr_hp = enemy.full_hp;
		
		Vector3 pos = enemy_slot.transform.position;
		pos.y += KpHelper.GetHeight(enemy.gameObject) * 0.5f;
		pos.z = -20;
		enemy.transform.position = pos;
		
		enemy.gameObject.AddComponent<PlayerMotionController>();
	}

	/// <summary>
	/// Costs are added in PlaySkill, so they are negative; the skill plays only if MP would stay at
	/// or above zero, e.g. 5 MP with cost -8 is ignored and the buttons stay up.
	/// </summary>
	private void OnSkillButtonClick(Skill skill)
	{
		skill.Load(attacker, defender, OnSkillPlayDone);
		
		if(player.curr_mp + skill.current_cost_mp >= 0)
		{
			ShowBattleButtons(false);
			PlaySkill(skill);
		}
	}

	/// <summary>
	/// Pays the attacker's HP/MP cost up front, announces the skill, then lets the skill animate;
	/// it calls OnSkillPlayDone when finished.
	/// </summary>
	private void PlaySkill(Skill skill)
	{
		attacker.curr_hp += skill.current_cost_hp;
		attacker.curr_mp += skill.current_cost_mp;

		RefreshPlayersStatBar();
		
		battle_msg_box.on_ok = null;
		battle_msg_box.PlayTypeWriter(attacker.monster_name + " : " + skill.skill_name + "!");
		skill.Play();
	}

	/// <summary>
	/// Shared end of every skill for both sides; the number is shown over whoever the first
	/// non-zero effect hits, HP checked before MP.
	/// </summary>
	private void OnSkillPlayDone(Skill skill)
	{
		if(skill.current_apply_hp < 0)
			DamageText.Play(skill_damage_text, defender.gameObject, skill.current_apply_hp.ToString());
		else if(skill.current_apply_hp > 0)
			DamageText.Play(skill_damage_text, attacker.gameObject, skill.current_apply_hp.ToString());
		else if(skill.current_apply_mp < 0)
			DamageText.Play(skill_damage_text, defender.gameObject, skill.current_apply_mp.ToString());
		else if(skill.current_apply_mp > 0)
			DamageText.Play(skill_damage_text, attacker.gameObject, skill.current_apply_mp.ToString());

		// Positive amounts heal the attacker; zero or negative amounts go to the defender, so
		// damage is added as a negative value.
		if(skill.current_apply_hp > 0)
			attacker.curr_hp += skill.current_apply_hp;
		else
			defender.curr_hp += skill.current_apply_hp;

		if(skill.current_apply_mp > 0)
			attacker.curr_mp += skill.current_apply_mp;
		else
			defender.curr_mp += skill.current_apply_mp;

		RefreshPlayersStatBar();

		// A knockout ends the battle after one second: Win if the player was attacking, Lose
		// otherwise; otherwise a flavour message leads to the next turn.
		if(defender.curr_hp <= 0)
		{
			defender.GetComponent<PlayerMotionController>().PlayLose();

			if(is_player_turn)
				WaitAndRun(1.0f, Win);
			else
				WaitAndRun(1.0f, Lose);
		}
		else
		{
			ShowSkillDamageMessage(skill);
		}
		
		Destroy(skill.gameObject);
	}

	/// <summary>
	/// Builds a text key such as ENEMY_ATTACK_STRONG_MSG_3, the ENEMY_ prefix marking the enemy's
	/// turn, with a random variant 1..5, and toggles the turn two seconds later whether or not the
	/// text has finished typing.
	/// </summary>
	public void ShowSkillDamageMessage(Skill skill)
	{
		string msg = string.Empty;

		if(is_player_turn == false)
			msg += "ENEMY_";

		msg += "ATTACK_";

		if(skill.power_rank == Skill.PowerRank.STRONG)
			msg += "STRONG_MSG_";		
		else if(skill.power_rank >= Skill.PowerRank.NORMAL)
			msg += "NORMAL_MSG_";
		else
			msg += "WEAK_MSG_";
		
		msg += (UnityEngine.Random.Range(1, 6)).ToString();
		msg = KpExtendedMethod.Tr(msg);

		WaitAndRun(2.0f, ToggleTurn);
		battle_msg_box.PlayTypeWriter(msg);
	}

	/// <summary>
	/// Flips the turn and rebinds attacker and defender; the player gets buttons, the enemy acts at
	/// once.
	/// </summary>
	private void ToggleTurn() 
	{
		is_player_turn = !is_player_turn;
		
		if(is_player_turn)
		{
			attacker = player;
			defender = enemy;
			
			ShowBattleButtons(true);
		}
		else
		{
			attacker = enemy;
			defender = player;
			
			ShowBattleButtons(false);
			DoEnemyTurn();
		}
	}

	private void DoEnemyTurn()
	{
		// Picks one of the enemy's skill ids uniformly; no MP check is made for the enemy.
		int random_skill_id = enemy.skill_ids[UnityEngine.Random.Range(0, enemy.skill_ids.Length)];
		Skill skill = Skill.GetSkill(random_skill_id);
		skill.Load(enemy, player, OnSkillPlayDone);
		PlaySkill(skill);
	}

	/// <summary>
	/// Runs once the enemy is knocked out: sets rewards, the extra drop, quest counters and score;
	/// the player then claims the rewards through OnRewardButtonClick.
	/// </summary>
	private void Win()
	{
		// Makes the turn marker loop show the enemy side and keeps later turn logic off the
		// player's side.
		is_player_turn = false;
		boss_env_group.SetActive(false);
		
		battle_msg_box.on_ok = null;
		battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("WIN_MSG"));
		
		music_player.StopAll();
		music_player.PlayMusic("win_bgm");

		if(is_boss_time)
		{
			print ("is boss time!");
			// Boss gold, e.g. level 8 in dungeon 2: 800 + 2000 = 2800, then scaled by 0.9..1.1 to
			// about 2520..3080.
			reward_gold = enemy.level * 100;
			reward_gold += load_dungeon_id * 1000;
			reward_gold = (int)(reward_gold * UnityEngine.Random.Range(0.9f, 1.1f));
		}
		else
		{
			// Normal gold, e.g. level 4 in dungeon 1: 40 + 10..24, then scaled by 0.8..1.2.
			int level_gold = enemy.level * 10;
			int dungeon_gold = UnityEngine.Random.Range(load_dungeon_id * 10, load_dungeon_id * 25);
			float gold_rate = UnityEngine.Random.Range(0.8f, 1.2f);
			reward_gold = (int)((level_gold + dungeon_gold) * gold_rate);

			print ("Non-boss mob reward : (" + level_gold + " + " + dungeon_gold + ") * " + gold_rate + " = " + reward_gold);
		}

		reward_gold_button.gameObject.SetActive(true);
		
		// EXP is ceil(level × 0.2..1.0), e.g. level 5 gives 1..5; in boss battles it is replaced
		// by dungeon × 10 plus half to all of the level.
		reward_exp = Mathf.CeilToInt(enemy.level * UnityEngine.Random.Range(0.2f, 1.0f));

		if(is_boss_time)
			reward_exp = load_dungeon_id * 10 + (int)(enemy.level * UnityEngine.Random.Range(0.5f, 1.0f));

		reward_exp_button.gameObject.SetActive(true);

		// At most one extra drop, chosen from the cumulative egg and item weights on a 0..99 roll.
		int roll = UnityEngine.Random.Range(0, 100);
		int ratio = 0;
		
		if(roll < (ratio += is_boss_time ? REWARD_BOSS_EGG_CHANCE : REWARD_EGG_CHANCE))
		{
			reward_egg_id = Egg.GetRewardEggIdByDungeonId(load_dungeon_id, is_boss_time);
			reward_egg_sprite.SetSprite("egg" + reward_egg_id);
			reward_egg_button.gameObject.SetActive(true);
		}
		else if(roll < (ratio += REWARD_ITEM_CHANCE))
		{
			reward_item_id = GetRandomRewardItemId();
			reward_item_sprite.SetSprite("battle_item_" + reward_item_id);
			reward_item_button.gameObject.SetActive(true);
		}
		else if(roll < (ratio += REWARD_GIFT_CHANCE))
		{
			reward_gift_id = GetRandomRewardGiftId();
			reward_gift_button.gameObject.SetActive(true);
		}

		if(enemy.monster_id == 21001) //Skull
			Quest.successive_skull_kill_count_for_quest_2 ++;
		else
			Quest.successive_skull_kill_count_for_quest_2 = 0;

		if(load_dungeon_id == 2 && enemy.is_boss == true)
		{
			boss_kill_count_for_quest_3 ++;
		}

		GameObject new_quest_reward_box = Instantiate(quest_reward_box.gameObject);
		new_quest_reward_box.GetComponent<QuestRewardBox>().GiveQuestEggsIfQuestSuccess(new int[] { 2, 3, 4 });

		// Incremented last so every is_boss_time check above refers to the battle just won.
		win_count ++;
		// E.g. level 5 at meter 7: (int)7.5 + 7 = 14 points.
		score += (int)(enemy.level * 1.5f) + meter;
	}

	/// <summary>
	/// The fainted pet leaves the EXP party and has its death time recorded; with other living pets
	/// the player must change or escape, otherwise the run ends after the lose message.
	/// </summary>
	private void Lose()
	{
		party_pet_id_list.Remove(player.monster_id);
		KpDB.WriteDieDateTimeString(player.monster_id, 1);
	
		if(AliveBattlePetBox.GetAlivePetCount() > 0)
		{
			// Set true so the ToggleTurn that follows a pet change hands the turn to the enemy.
			is_player_turn = true;
			
			battle_msg_box.on_ok = null;
			battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("LOSE_OR_CHANGE_MSG"));
			
			battle_button_group.SetActive(true);
			change_button.gameObject.SetActive(true);
			escape_button.gameObject.SetActive(true);
			bag_button.gameObject.SetActive(false);
			
			for(int i = 0; i < skill_buttons.Length; i ++)
				skill_buttons[i].gameObject.SetActive(false);
		}
		else
		{
			music_player.StopAll();
			music_player.PlayMusic("lose_bgm");
			
			battle_msg_box.on_ok = ExitBattle;
			battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("LOSE_MSG"));
		}
	}

	/// <summary>
	/// Rejection sampling: an id is drawn uniformly, then kept with a per-id percent chance, giving
	/// ids 1..7 relative weights 100, 100, 70, 60, 40, 10, 5.
	/// </summary>
	private int GetRandomRewardItemId()
	{
		int id = 0;

		while(true)
		{
			id = UnityEngine.Random.Range(1, GameInfo.TOTAL_ITEM_COUNT + 1);
			int roll = UnityEngine.Random.Range(0, 100);

			if(id == 1 && roll < 100) break;
			if(id == 2 && roll < 100) break;
			if(id == 3 && roll < 70) break;
			if(id == 4 && roll < 60) break;
			if(id == 5 && roll < 40) break;
			if(id == 6 && roll < 10) break;
			if(id == 7 && roll < 5) break;
		}

		return id;
	}

	private int GetRandomRewardGiftId()
	{
		return UnityEngine.Random.Range(1, GameInfo.TOTAL_GIFT_COUNT + 1);
	}

	private void OnButtonClick(tk2dUIItem button)
	{
		if(button == exit_button)
		{
			KpMessageBox.Show(yn_box, KpExtendedMethod.Tr("EXIT"), KpExtendedMethod.Tr("ARE_YOU_SURE_EXIT_DUNGEON_EXPLORE"), ExitBattle);
		}
		else if(button == continue_button)
		{
			// Reloads the battle scene for the next step; the statics carry the run forward and
			// Load advances the meter.
			level_loader.LoadLevel("BattleScene");
		}
		else if(button == ending_ok_button)
		{
			level_loader.LoadLevel("MapScene");
		}
		else if(button == escape_button)
		{
			KpMessageBox.Show(yn_box, KpExtendedMethod.Tr("ESCAPE"), KpExtendedMethod.Tr("ARE_YOU_SURE_ESCAPE"), ExitBattle);
		}
		else if(button == bag_button)
		{
			// The bag is a fresh copy; its callbacks return here, and OnItemAnimationPlayDone
			// destroys it.
			temp_bag = Instantiate(bag.gameObject).GetComponent<Bag>();
			temp_bag.on_item_use = OnItemUse;
			temp_bag.on_item_anim_done = OnItemAnimationPlayDone;
		}
		else if(button == change_button)
		{
			AliveBattlePetBox new_alive_pet_box = Instantiate(alive_pet_box.gameObject).GetComponent<AliveBattlePetBox>();
			new_alive_pet_box.on_monster_click = OnPetChange;	
		}
	}

	/// <summary>
	/// Swapping pets costs the turn: the new pet is stored as current, loaded and shown, and the
	/// enemy moves two seconds later.
	/// </summary>
	private void OnPetChange(Monster mon)
	{
		GameDB.PetId = mon.monster_id;
		
		LoadPet();
		
		StartCoroutine(_PlayChangePlayerAppear());
		RefreshPlayersStatBar();
		ShowBattleButtons(false);
		
		battle_msg_box.on_ok = null;
		battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("CHANGE_MSG") + player.monster_name + "!");
		
		WaitAndRun(2.0f, ToggleTurn);
		monster_change_count_for_quest_4 ++;
	}

	/// <summary>
	/// Hides the buttons while the item animation plays; the turn passes in
	/// OnItemAnimationPlayDone.
	/// </summary>
	private void OnItemUse(Item item)
	{
		RefreshPlayersStatBar();
		ShowBattleButtons(false);
	}

	private void OnItemAnimationPlayDone()
	{
		Destroy(temp_bag.gameObject);
		
		battle_msg_box.on_ok = null;
		battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("ITEM_USE_MSG"));
		
		WaitAndRun(2.0f, ToggleTurn);
	}

	/// <summary>
	/// Each reward button hands out its reward, zeroes its pending field and hides itself;
	/// confirming the message runs OnRewardGet, which only proceeds once all are claimed.
	/// </summary>
	private void OnRewardButtonClick(tk2dUIItem button)
	{
		if(button == reward_gold_button)
		{
			DamageText.Play(reward_damage_text, reward_gold_button.gameObject, "+" + reward_gold + "G");
			
			string msg = "[+" + reward_gold + "G] " + KpExtendedMethod.Tr("GET_GOLD_MSG");
			GameDB.gold += reward_gold;
			reward_gold_sum += reward_gold;
			reward_gold = 0;
			
			battle_msg_box.on_ok = OnRewardGet;
			battle_msg_box.PlayTypeWriter(msg);
			
			RefreshTopInforBar();
			reward_gold_button.gameObject.SetActive(false);
		}
		else if(button == reward_exp_button)
		{
			// Even split rounded up, e.g. 7 EXP over 3 pets gives ceil(2.33) = 3 each.
			int share_exp = Mathf.CeilToInt(((float)reward_exp / party_pet_id_list.Count));
			DamageText.Play(reward_damage_text, reward_exp_button.gameObject, "+" + share_exp + "EXP");

			// The level-up effect is checked only for the pet on the field.
			if(player.exp + share_exp >= player.goal_exp)
			{
				PlaySound(level_up_sound);
				DamageText.Play(level_up_damage_text, player.gameObject, "Level UP!");
				effect_level_up.SetActive(true);
			}

			string exp_get_list_string = string.Empty;
			
			for(int i = 0; i < party_pet_id_list.Count; i ++)
			{
				// Each party pet is fetched by id as a temporary object, given its share and then
				// destroyed.
				Monster temp_mon = Monster.GetMonster((int)party_pet_id_list[i]);
				temp_mon.exp += share_exp;
				exp_get_list_string += temp_mon.monster_name;
				
				if(i < party_pet_id_list.Count - 1)
					exp_get_list_string += ", ";
				
				Destroy(temp_mon.gameObject);
			}
			RefreshPlayersStatBar();
			
			reward_exp = 0;
			
			battle_msg_box.on_ok = OnRewardGet;
			battle_msg_box.PlayTypeWriter("[+" + share_exp + "EXP] " + exp_get_list_string + KpExtendedMethod.Tr("GET_EXP_MSG"));
			reward_exp_button.gameObject.SetActive(false);
		}
		else if(button == reward_item_button)
		{
			Item item = Item.GetItem(reward_item_id);
			item.remain_count ++;
			reward_item_id = 0;
			
			battle_msg_box.on_ok = OnRewardGet;
			battle_msg_box.PlayTypeWriter("[" + item.item_name + "] " + KpExtendedMethod.Tr("GET_ITEM_MSG"));
			
			Destroy(item.gameObject);
			reward_item_button.gameObject.SetActive(false);
		}
		else if(button == reward_egg_button)
		{
			int remain_egg_count = GameDB.ReadRemainEggCount(reward_egg_id) + 1;
			GameDB.WriteRemainEggCount(reward_egg_id, remain_egg_count);
			reward_egg_id = 0;
			
			battle_msg_box.on_ok = OnRewardGet;
			battle_msg_box.PlayTypeWriter(KpExtendedMethod.Tr("GET_EGG_MSG"));
			
			reward_egg_button.gameObject.SetActive(false);
		}
		else if(button == reward_gift_button)
		{
			// The gift stays pending until the ad finishes (GiveGiftItem) or the player declines
			// (OnGiftBoxNoButtonClick); both clear reward_gift_id.
			reward_gift_button.gameObject.SetActive(false);
			
			gift_msg_box.on_ok = ShowUnityAd;
			gift_msg_box.on_no = OnGiftBoxNoButtonClick;
			gift_msg_box.Show(KpExtendedMethod.Tr("AD_GIFT_TITLE"), KpExtendedMethod.Tr("AD_GIFT_MSG"));
			
			// Gift ids 1 to 4 map to their own icons; other ids leave the previous sprite.
			if(reward_gift_id == 1)
				gift_msg_box_gift_img.SetSprite("icon-gold");
			else if(reward_gift_id == 2)
				gift_msg_box_gift_img.SetSprite("icon-gem");
			else if(reward_gift_id == 3)
				gift_msg_box_gift_img.SetSprite("battle_item_6");
			else if(reward_gift_id == 4)
				gift_msg_box_gift_img.SetSprite("battle_item_7");
			
			Gift gift = Gift.GetGift(reward_gift_id);
			gift_msg_box_gift_count.text = "x" + gift.give_count;
			
			Destroy(gift.gameObject);
		}
	}
	
	private void OnGiftBoxNoButtonClick()
	{
		reward_gift_id = 0;
		OnRewardGet();
	}

	/// <summary>
	/// Shows continue and exit only when no reward of any kind is still pending, so the last
	/// claimed reward opens the way on.
	/// </summary>
	private void OnRewardGet()
	{
		if(reward_gold == 0 && reward_exp == 0 && reward_egg_id == 0 && reward_item_id == 0 && reward_gift_id == 0)
			ShowContinueButtonGroup();
	}

	private void RefreshPlayersStatBar()
	{
		player_name_text.text = "Lv" + player.level + ". " + player.monster_name;
		player_name_text.Commit();
		enemy_name_text.text = "Lv" + enemy.level + ". " + enemy.monster_name;
		enemy_name_text.Commit();
		
		player_exp_bar.Set(player.exp, player.goal_exp, false);
		player_hp_bar.Set(player.curr_hp, player.full_hp, false);
		player_mp_bar.Set(player.curr_mp, player.full_mp, false);
		enemy_hp_bar.Set(enemy.curr_hp, enemy.full_hp, false);

		player_battle_type_icon.SetIcon(player.battle_type);
		enemy_battle_type_icon.SetIcon(enemy.battle_type);
	}

	/// <summary>
	/// Ends the run: saves a new best score for the dungeon, restores full HP/MP to pets in the pet
	/// box whose stored HP is above zero, shows the ending box and clears every run-wide static.
	/// </summary>
	private void ExitBattle()
	{
		music_player.StopAll();
		PlaySound(celebrate_sound);
		
		if(GameDB.ReadBestScore(load_dungeon_id) < score)
		{
			GameDB.WriteBestScore(load_dungeon_id, score);
			best_score_indicator.SetActive(true);
		}
		else
		{
			best_score_indicator.SetActive(false);
		}
		
		for(int i = 0; i < GameInfo.MAX_PET_SLOT_COUNT; i ++)
		{
			int pet_id = GameDB.ReadFromPetBox(i + 1);
			
			if(pet_id > 0)
			{
				int curr_hp = KpDB.ReadInt("mon" + pet_id + "_1_curr_hp", 1);
				
				if(curr_hp > 0) // If pet is not dead, heal it fully.
				{
					Monster pet = Monster.GetMonster(pet_id);
					pet.curr_hp = pet.full_hp;
					pet.curr_mp = pet.full_mp;
					pet.gameObject.SetActive(false);
				}
			}
		}

		ending_box.SetActive(true);
		ending_score_text.text = score.ToString();
		ending_score_text.Commit();
		
		// Cleared after the score is shown so the next run starts at meter 0 and zero wins.
		score = 0;
		meter = 0;
		win_count = 0;
		reward_gold_sum = 0;
		boss_kill_count_for_quest_3 = 0;
		monster_change_count_for_quest_4 = 0;
	}

	/// <summary>
	/// Shows the distance reached and the gold gained over the whole run, not just this battle.
	/// </summary>
	private void RefreshTopInforBar()
	{
		meter_text.text = meter + "M";
		meter_text.Commit();
		gold_text.text = "+" + reward_gold_sum + "G";
		gold_text.Commit();
	}

	private void ShowContinueButtonGroup()
	{
		battle_msg_box.gameObject.SetActive(false);
		
		exit_button.gameObject.SetActive(true);
		continue_button.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the walk-in: only the background for load_dungeon_id is active and scrolls for 4.5 s
	/// before StartRandomGameMode runs, the pet slides in from 2 units left over 3 s, and the title
	/// box drops after 3 s.
	/// </summary>
	private void PlayExplore()
	{
		float back_start_z = -8;
		float back_final_z = 12;
		float back_duration = 1.5f;
		float y_pos_ratio = -2.0f;
		
		GameObject scroll_back = null;
		
		for(int i = 0; i < backgrounds.Length; i ++)
		{
			backgrounds[i].SetActive(load_dungeon_id - 1 == i);
			
			if(load_dungeon_id - 1 == i)
				scroll_back = backgrounds[i];
		}
		
		HOTween.To(scroll_back.transform, 4.5f, new TweenParms().Prop("position", new Vector3(-0.05f, 0, 0)).OnComplete(StartRandomGameMode));
		
		Vector3 start_pos = player_slot.transform.position;
		player.transform.position = new Vector3(start_pos.x - 2.0f, start_pos.y + KpHelper.GetHeight(player.gameObject) * 0.5f);
		player.PlayFloat();
		Vector3 target_pos = player.transform.position;
		target_pos.x = player_slot.transform.position.x;
		target_pos.z = -20;
		HOTween.To(player.transform, 3.0f, new TweenParms().Prop("position", target_pos));
		
		Vector3 title_pos = dungeon_title_box.transform.position;
		title_pos.y = 2.0f;
		HOTween.To(dungeon_title_box.transform, 0.5f, new TweenParms().Prop("position", title_pos).Delay(3.0f));
		
		dungeon_title_box.PlayTypeWriter(Language.Get("DUNGEON_" + load_dungeon_id) + " " + meter + "M " + KpExtendedMethod.Tr("EXPLORE") + "...");
	}

	private void OnPlayerMoveDone()
	{
		StartCoroutine(_PlayEnemyAppear());
	}

	private void LoadBossEnv()
	{
		music_player.StopAll();
		music_player.PlayMusic("boss");
		music_player.PlaySound("boss_alert", 3, 1.0f);
		
		boss_env_group.SetActive(true);
	}

	/// <summary>
	/// The enemy starts 6 units right and 1.5 up, drops into its slot after half a second with a
	/// camera shake, and StartBattle runs when that 0.2 s tween completes; the type judge plays
	/// alongside.
	/// </summary>
	private IEnumerator _PlayEnemyAppear()
	{
		player_slot.SetActive(true);
		enemy_slot.SetActive(true);
		
		if(enemy.is_boss == true)
			LoadBossEnv();
		else
		{
			music_player.StopAll();
			music_player.PlayMusic("battle");
		}
		
		Vector3 slot_pos = enemy_slot.transform.position;
		enemy.transform.position = new Vector3(slot_pos.x + 6.0f, slot_pos.y + KpHelper.GetHeight(enemy.gameObject) * 0.5f + 1.5f, -20);
		enemy.PlayFloat();
		
		yield return new WaitForSeconds(0.5f);
		
		Vector3 target_pos = enemy.transform.position;
		target_pos.x = slot_pos.x;
		target_pos.y -= 1.5f;
		HOTween.To(enemy.transform, 0.2f, new TweenParms().Prop("position", target_pos).OnComplete(StartBattle));
		cam.GetComponent<SimpleShake>().Play();
		PlaySound(player_apprear_sound);
		
		StartCoroutine(_PlayBattleTypeJudge());
	}
	
	/// <summary>
	/// Compares the player's type, or a skill's, with the enemy's through the attack weight chart
	/// and shows greater, equal or less, then blinks the panel ten times at 0.2 s (two seconds) and
	/// leaves it hidden.
	/// </summary>
	private IEnumerator _PlayBattleTypeJudge(Skill skill = null)
	{
		battle_type_judge_group.SetActive(true);
		float weight = 0;

		if(skill != null)
		{
			weight = Monster.battle_type_attack_weight_chart[(int)skill.battle_type, (int)enemy.battle_type];
			battle_type_judge_group.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			battle_type_icon_player_for_judge.SetIcon(skill.battle_type);
		}
		else
		{
			weight = Monster.battle_type_attack_weight_chart[(int)player.battle_type, (int)enemy.battle_type];
			battle_type_judge_group.transform.localScale = new Vector3(1, 1, 1);
			battle_type_icon_player_for_judge.SetIcon(player.battle_type);
		}

		battle_type_icon_enemy_for_judge.SetIcon(enemy.battle_type);
		
		judge_icon_gt.SetActive(weight > 0);
		judge_icon_eq.SetActive(weight == 0);
		judge_icon_lt.SetActive(weight < 0);
		
		bool show = true;
		
		for(int i = 0; i < 10; i ++)
		{
			show = !show;
			battle_type_judge_group.SetActive(show);
			yield return new WaitForSeconds(0.2f);
		}
		
		battle_type_judge_group.SetActive(false);
	}

	/// <summary>
	/// All one-shot sounds go through here so the sound setting is respected.
	/// </summary>
	private void PlaySound(AudioClip clip)
	{
		if(KpDB.SoundOn)
			AudioSource.PlayClipAtPoint(clip, transform.position);
	}
	
	/// <summary>
	/// Entrance for a swapped-in pet, mirroring _PlayEnemyAppear from the left, but it does not
	/// start the battle; OnPetChange schedules the next turn instead.
	/// </summary>
	private IEnumerator _PlayChangePlayerAppear()
	{
		Vector3 slot_pos = player_slot.transform.position;
		player.transform.position = new Vector3(slot_pos.x - 6.0f, slot_pos.y + KpHelper.GetHeight(player.gameObject) * 0.5f + 1.5f, -20);
		player.PlayFloat();
		
		yield return new WaitForSeconds(0.5f);
		
		Vector3 target_pos = player.transform.position;
		target_pos.x = slot_pos.x;
		target_pos.y -= 1.5f;
		HOTween.To(player.transform, 0.2f, new TweenParms().Prop("position", target_pos));
		cam.GetComponent<SimpleShake>().Play();
		PlaySound(player_apprear_sound);
		
		StartCoroutine(_PlayBattleTypeJudge());
	}
	
	/// <summary>
	/// Only a fully watched ad gives the gift; a skipped or failed ad is handled like the player
	/// declining.
	/// </summary>
	private void GiveGiftItem(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			Gift gift = Gift.GetGift(reward_gift_id);
			gift.GiveItem();
			reward_gift_id = 0;
			
			battle_msg_box.on_ok = OnRewardGet;
			battle_msg_box.PlayTypeWriter(gift.desc);
			
			Destroy(gift.gameObject);
		}
		else
			OnGiftBoxNoButtonClick();
	}
	
	/// <summary>
	/// Plays a rewarded video from the rewardedVideo placement, with the result sent to
	/// GiveGiftItem.
	/// </summary>
	private void ShowUnityAd()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = GiveGiftItem;
		Advertisement.Show(REWARD_ZONE_ID, options);
	}
}
