/*
 * Static wrapper over the Enc read and write calls of ZDatabase.instance, giving typed accessors
 * for player settings and progress. Each accessor uses a fixed key or one built from ids by string
 * concatenation. Each read passes a default value, such as 1 for floors and pet ids and true for
 * IsFirstUser and the audio flags. Add and Increase methods read the current value and write back
 * the sum, so they depend on building the same key as the matching Read method. Dates and times
 * are stored as formatted strings.
 */
using UnityEngine;
using System;

public class KpDB : MonoBehaviour {
	
	#region Write
	
	public static void Write(string key, string val) {
		ZDatabase.instance.WriteEnc(key, val);
	}
	
	public static void Write(string key, float val) {
		ZDatabase.instance.WriteEnc(key, val);
	}
	
	public static void Write(string key, int val) {
		ZDatabase.instance.WriteEnc(key, val);
	}

	public static void Write(string key, bool val) {
		ZDatabase.instance.WriteEnc (key, val);
	}

	#endregion

	
	#region Read
	
	public static int ReadInt(string key, int default_val) {
		return ZDatabase.instance.ReadEncInt(key, default_val);	
	}
	
	public static bool ReadBool(string key, bool default_val) {
		return ZDatabase.instance.ReadEncBool(key, default_val);	
	}
	
	public static float ReadFloat(string key, float default_val) {
		return ZDatabase.instance.ReadEncFloat(key, default_val);
	}

	public static string ReadString(string key) {
		return ZDatabase.instance.ReadEncString(key);	
	}

	/// <summary>
	/// Widens each stored byte to an int, so each element lies in 0 to 255 and the array length
	/// equals the byte count.
	/// </summary>
	public static int[] ReadIntArray(string key) {
		byte[] temp = ZDatabase.instance.ReadEncBytes(key);
		int[] result = new int[temp.Length];

		for (int i=0; i<temp.Length; i++) {
			result[i] = temp[i];
		}

		return result;
	}
	#endregion
	

	// Game user data ***
	public static float GameVersion {
		set {
			KpDB.Write ("game_version", value);
		}
		
		get {
			return KpDB.ReadFloat ("game_version", 0f);
		}
	}
	
	public static int PetId {
		set {
			KpDB.Write ("my_pet_id", value);
		}
		
		get {
			return KpDB.ReadInt ("my_pet_id", 1);
		}
	}

	public static int PetOptionId {
		set {
			KpDB.Write ("my_pet_option_id", value);
		}
		
		get {
			return KpDB.ReadInt ("my_pet_option_id", 1);
		}
	}

	public static int NoticeId {
		set {
			KpDB.Write ("notice_id", value);
		}
		
		get {
			return KpDB.ReadInt ("notice_id", 0);
		}
	}


	
	// Pikamon List ***
	public static string GetMonPrefix(int monster_id, int option_id) {
		// Builds the per-monster key prefix: monster 3 with option 2 gives "mon3_2_", so the
		// capture key becomes "mon3_2_capture_count".
		return "mon" + monster_id + "_" + option_id + "_";	
	}
	
	public static int ReadCaptureCount(int mon_id, int opt_id) {
		string prefix = GetMonPrefix (mon_id, opt_id);
		string key = prefix + "capture_count";
		return KpDB.ReadInt(key, 0);
	}
	
	public static void AddCaptureCount(int mon_id, int opt_id, int add_val) {
		string prefix = GetMonPrefix (mon_id, opt_id);
		string key = prefix + "capture_count";
		// Read-modify-write: the count read under the same prefix is added to add_val, and a
		// negative add_val lowers it.
		int val = KpDB.ReadCaptureCount(mon_id, opt_id);
		KpDB.Write (key, val+add_val);
	}
	

	public static int ReadLastFloor(int dungeon_id) {
		// Key example: dungeon 4 gives "dungeon_4_last_floor", and the read passes floor 1 as its
		// default.
		return KpDB.ReadInt ("dungeon_" + dungeon_id + "_last_floor", 1);
	}
	
	public static void WriteLastFloor(int dungeon_id, int floor) {
		KpDB.Write ("dungeon_" + dungeon_id + "_last_floor", floor);
	}
	

	// DIE TIME
	public static string ReadDieDateTimeString(int mon_id, int opt_id) {
		string prefix = GetMonPrefix(mon_id, opt_id);
		string key = prefix + "die_datetime";

		return KpDB.ReadString (key);
	}
	
	public static void WriteDieDateTimeString (int mon_id, int opt_id) {
		// Stamps the local current time as the culture's short date followed by its long time, so
		// any code reading it back must parse with the same culture.
		DateTime record = DateTime.Now;
		
		System.String time = record.ToShortDateString ();
		System.String short_time = record.ToLongTimeString ();
		
		string prefix = GetMonPrefix(mon_id, opt_id);
		string key = prefix + "die_datetime";
		
		KpDB.Write (key, time + " " + short_time);
	}

	// STAMINA USE TIME
	public static string ReadStaminaUseDateTimeString() {
		return KpDB.ReadString ("stamina_use_datetime");
	}
	
	public static void WriteStaminaUseDateTimeString(DateTime record) {
		System.String time = record.ToShortDateString ();
		System.String short_time = record.ToLongTimeString ();
		
		KpDB.Write ("stamina_use_datetime", time + " " + short_time);
	}

	// LAST ATTEND CHECK DATETIME
	public static string ReadLastAttendCheckDateTimeString() {
		return ReadString("last_attend_check_datetime");
	}

	public static void WriteLastAttendCheckDateTimeString() {
		// Uses DateTime.Today, so the stored time part is always midnight and only the date
		// carries information.
		DateTime record = DateTime.Today;

		System.String time = record.ToShortDateString ();
		System.String short_time = record.ToLongTimeString ();

		KpDB.Write ("last_attend_check_datetime", time + " " + short_time);
	}

	public static int successive_attend_check_count {
		set {
			KpDB.Write("successive_attend_check_count", value);
		}

		get {
			return KpDB.ReadInt("successive_attend_check_count", 0);
		}
	}
	


	// last_stamina_use_time 
	public static void RemoveStaminaUseDateTimeString() {
		// Removes the field instead of writing an empty value, so a later
		// ReadStaminaUseDateTimeString gets whatever ZDatabase returns for a missing field.
		ZDatabase.instance.RemoveField("stamina_use_datetime");
	}
	
	public static int ReadBestFloor(int dungeon_id) {
		return KpDB.ReadInt ("dungeon_" + dungeon_id + "_best_floor", 1);
	}
	
	public static void WriteBestFloor(int dungeon_id, int floor) {
		KpDB.Write ("dungeon_" + dungeon_id + "_best_floor", floor);
		print("best : "+floor);
	}
	

	public static int UserGender {
		set {
			KpDB.Write ("user_gender", value);
		}
		
		get {
			return KpDB.ReadInt("user_gender", 0);
		}
	}

	public static int UserAge {
		set {
			KpDB.Write ("user_age", value);
		}
		
		get {
			return KpDB.ReadInt("user_age", 0);
		}
	}

	public static int UserEnglishAbility {
		set {
			KpDB.Write ("user_english_ability", value);
		}

		get {
			return KpDB.ReadInt("user_english_ability", 0);
		}
	}

	public static float FastModeMulVal {
		set {
			KpDB.Write ("fast_mode_mul_val", value);
		}

		get {
			return KpDB.ReadFloat ("fast_mode_mul_val", 1f);
		}
	}

	public static int UserHowKnowGame {
		set {
			KpDB.Write ("user_how_know_game", value);
		}

		get {
			return KpDB.ReadInt("user_how_know_game", 0);
		}
	}
	
	
	/// <summary>
	/// The read passes true as its default, so the user counts as first-time until false is
	/// written.
	/// </summary>
	public static bool IsFirstUser {
		set {
			KpDB.Write ("is_first_user", value);
		}
		
		get {
			return KpDB.ReadBool ("is_first_user", true);
		}
	}
	

	public static float ReadBestTamagoSecond(int stage, int egg_id) {
		string key = string.Empty;
		// Stage 1 with egg 1 uses a key without the egg id ("stage_1_best_tamago_second"). Every
		// other pair includes it, so stage 2 with egg 3 gives "stage_2_3_best_tamago_second".
		// WriteBestTamagoSecond repeats this rule, so the two must change together.
		if (stage == 1 && egg_id == 1) {
			key = "stage_" + stage + "_best_tamago_second";	
		} else {
			key = "stage_" + stage + "_" + egg_id + "_best_tamago_second";
		}
		
		return KpDB.ReadFloat (key, 0f);
	}
	
	public static void WriteBestTamagoSecond(int stage, int egg_id, float second) {
		string key = string.Empty;
		if (stage == 1 && egg_id == 1) {
			key = "stage_" + stage + "_best_tamago_second";	
		} else {
			key = "stage_" + stage + "_" + egg_id + "_best_tamago_second";
		}
		
		KpDB.Write (key, second);
	}
	


	public static int ReadRemainEggCount(int dungeon_id, int egg_id) {
		return KpDB.ReadInt ("egg" + dungeon_id + "_" + egg_id + "_remain_count", 0);
	}

	public static void AddRemainEggCount(int dungeon_id, int egg_id, int add_val) {
		// Adds to the stored remaining count for one dungeon and egg id; the key for dungeon 2,
		// egg 1 is "egg2_1_remain_count".
		int val = ReadRemainEggCount (dungeon_id, egg_id);
		KpDB.Write ("egg" + dungeon_id + "_" + egg_id + "_remain_count", val + add_val);
	}
	
	public static int ReadTotalRemainEggCount() {
		int count = 0;
		// Sums egg ids 1 and 2 over dungeons 1 to GameInfo.TOTAL_DUNGEON_COUNT inclusive, so 5
		// dungeons mean 10 reads. Egg ids above 2 are not counted.
		for (int i = 1; i <= GameInfo.TOTAL_DUNGEON_COUNT; i++) {
			for (int j = 1; j <= 2; j++) {
				count += KpDB.ReadRemainEggCount(i, j);
			}
		}
		return count;
	}
	


	public static int ReadCurrHit(int stage) {
		return KpDB.ReadInt ("stage" + stage + "_curr_hit", 0);
	}
	
	public static void WriteCurrHit(int stage, int hit) {
		KpDB.Write ("stage" + stage + "_curr_hit", hit);
	}



	/// <summary>
	/// MusicOn and SoundOn both default to true, and KpMusicPlayer reads them on each play call.
	/// </summary>
	public static bool MusicOn {
		set {
			KpDB.Write ("is_music_on", value);
		}
		
		get {
			return KpDB.ReadBool ("is_music_on", true);
		}
	}
	
	public static bool SoundOn {
		set {
			KpDB.Write ("is_sound_on", value);
		}
		
		get {
			return KpDB.ReadBool ("is_sound_on", true);
		}
	}
	


	public static int ReadBattleItemCount(int battleItemId) {
		// Key example: battle item 7 maps to "battle_item_7_remain_count", with a default count of
		// 0.
		return KpDB.ReadInt("battle_item_" + battleItemId + "_remain_count", 0);
	}

	public static void WriteBattleItemCount(int battleItemId, int count) {
		KpDB.Write ("battle_item_" + battleItemId + "_remain_count", count);
	}



	public static int ReadQuestPerformCount(int quest_id) {
		return KpDB.ReadInt("quest" + quest_id + "_perform_count", 0);
	}
	
	public static void IncreaseQuestPerformCount(int questID) {
		// Increments by one from the value read under the same "quest{id}_perform_count" key.
		int prev = KpDB.ReadQuestPerformCount(questID);
		KpDB.Write ("quest" + questID + "_perform_count", prev+1);
	}
	



	public static int CompleteQuestID {
		set {
			KpDB.Write ("complete_quest_id", value);
		}
		
		get {
			return KpDB.ReadInt("complete_quest_id", 0);
		}
	}
}
