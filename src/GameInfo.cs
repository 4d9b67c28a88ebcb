/*
 * Game-wide constants: id offsets, limits and catalogue sizes that other classes use as loop
 * bounds and clamps.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour 
{
	public static readonly bool IS_TEST_MODE = false;
	public static readonly float GAME_VERSION = 4.0f;
	
	public static int CURR_NOTICE_ID = 11;
	
	

	public static readonly int EVOLVE_MONSTER_ID_WEIGHT = 1000;
	/// <summary>
	/// GameDB adds this to special monster numbers when reading capture counts.
	/// </summary>
	public static readonly int SPECIAL_MONSTER_ID_WEIGHT = 10000;
	public static readonly int ENEMY_ID_WEIGHT = 20000;
	public static readonly int ENEMY_DUNGEON_ID_WEIGHT = 1000;
	public static readonly int ENEMY_BOSS_ID_WEIGHT = 10;


	/// <summary>
	/// Pet box loops run over slots 1 to this value.
	/// </summary>
	public static readonly int MAX_PET_SLOT_COUNT = 6;
	
	public static readonly int REVIVE_WAIT_MINUTE = 10;

	public static readonly int STAMINA_WAIT_MINUTE = 10;
	public static readonly int MAX_STAMINA_COUNT = 10;

	public static readonly int TOTAL_DUNGEON_COUNT = 2;
	/// <summary>
	/// The bag lists item and egg ids from 1 up to these totals, inclusive.
	/// </summary>
	public static readonly int TOTAL_ITEM_COUNT = 7;
	public static readonly int TOTAL_EGG_COUNT = 9;
	public static readonly int TOTAL_GIFT_COUNT = 4;
	public static readonly int TOTAL_NORMAL_MONSTER_COUNT = 40;
	public static readonly int TOTAL_SPECIAL_MONSTER_COUNT = 5;
}
