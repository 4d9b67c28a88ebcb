/*
 * Static wrappers around KpDB keys for the player's pet, currencies, stamina, item, gift and egg
 * counts, pet box slots and dungeon scores. Each getter reads its key with a default for when the
 * key is absent, and each setter writes straight back, so nothing is cached here.
 */
using UnityEngine;

public class GameDB : MonoBehaviour 
{
	public static int PetId
	{
		get 
		{
			// With no stored pet, the id defaults to 1.
			return KpDB.ReadInt("my_pet_id", 1);
		}
		
		set
		{
			print("pet");
			KpDB.Write("my_pet_id", value);
		}
	}

	public static int gem
	{
		get 
		{
			return KpDB.ReadInt("gem_count", 0);
		}
		
		set
		{
			KpDB.Write("gem_count", value);
		}
	}

	public static int gold
	{
		get 
		{
			return KpDB.ReadInt("gold_count", 0);
		}
		
		set
		{
			KpDB.Write("gold_count", value);
		}
	}
	
	public static int stamina
	{
		get 
		{
			return KpDB.ReadInt("stamina_count", 0);
		}
		
		set
		{
			// Stamina is clamped to 0..MAX_STAMINA_COUNT, so writing 12 stores 10 and writing -3
			// stores 0.
			if (value > GameInfo.MAX_STAMINA_COUNT)
			{
				value = GameInfo.MAX_STAMINA_COUNT;
			}
			if (value < 0)
			{
				value = 0;
			}
			KpDB.Write("stamina_count", value);
		}
	}
	
	public static int ReadItemRemainCount(int item_id)
	{
		return KpDB.ReadInt("battle_item_" + item_id + "_remain_count", 0);
	}

	public static void WriteItemRemainCount(int item_id, int value)
	{
		KpDB.Write("battle_item_" + item_id + "_remain_count", value);
	}

	//주의: (-) value도 될수 있다.
	public static void AddItemRemainCount(int item_id, int add)
	{
		// Item counts have no floor here, so a large negative add stores a negative count.
		int value = ReadItemRemainCount(item_id);
		WriteItemRemainCount(item_id, value + add);
	}
	
	public static int ReadGiftRemainCount(int gift_id)
	{
		return KpDB.ReadInt("battle_gift_" + gift_id + "_remain_count", 0);
	}
	
	public static void WriteGiftRemainCount(int gift_id, int value)
	{
		KpDB.Write("battle_gift_" + gift_id + "_remain_count", value);
	}
	
	//주의: (-) value도 될수 있다.
	public static void AddGiftRemainCount(int gift_id, int add)
	{
		int value = ReadGiftRemainCount(gift_id);
		WriteGiftRemainCount(gift_id, value + add);
	}
	
	
	public static int ReadFromPetBox(int no)
	{
		// Slots are numbered from 1 to MAX_PET_SLOT_COUNT, and 0 means the slot is empty.
		return KpDB.ReadInt("pet_" + no + "_id", 0);
	}
	
	public static int ReadPetCount()
	{
		int count = 0;
		for (int i = 0; i < GameInfo.MAX_PET_SLOT_COUNT; ++i)
		{
			// Counts every occupied slot, including the current pet.
			if (ReadFromPetBox(i + 1) > 0)
			{
				++count;
			}
		}
		return count;
	}
	
	public static int ReadTotalMonsterCaptureCount()
	{
		int count = 0;
		
		//Normal Monster
		for (int i = 1; i <= GameInfo.TOTAL_NORMAL_MONSTER_COUNT; ++i)
		{
			if (KpDB.ReadCaptureCount(i, 1) > 0)
			{
				++count;
			}
		}
		
		//Special Monster
		for (int i = 1; i <= GameInfo.TOTAL_SPECIAL_MONSTER_COUNT; ++i)
		{
			// Special monsters are stored under ids offset by SPECIAL_MONSTER_ID_WEIGHT, so
			// special monster 1 reads id 10001.
			if (KpDB.ReadCaptureCount(i + GameInfo.SPECIAL_MONSTER_ID_WEIGHT, 1) > 0)
			{
				++count;
			}
		}
		return count;
	}
	
	public static void WriteToPetBox(int box_idx, int monster_id)
	{
		KpDB.Write("pet_" + box_idx + "_id", monster_id);
	}
	
	public static int ReadRemainEggCount(int egg_id)
	{
		return KpDB.ReadInt("egg_" + egg_id + "_remain_count", 0);
	}

	public static void WriteRemainEggCount(int egg_id, int val)
	{
		// Egg counts are floored at 0, so 2 plus an add of -5 stores 0.
		if (val < 0)
		{
			val = 0;
		}

		KpDB.Write("egg_" + egg_id + "_remain_count", val);
	}
	
	//주의: (-) value도 될수 있다.
	public static void AddRemainEggCount(int egg_id, int add)
	{
		int value = ReadRemainEggCount(egg_id);
		WriteRemainEggCount(egg_id, value + add);
	}
	
	public static int ReadBestScore(int dungeon_id)
	{
		return KpDB.ReadInt("dungeon_" + dungeon_id + "_best_score", 0);
	}
	
	public static void WriteBestScore(int dungeon_id, int score)
	{
		KpDB.Write("dungeon_" + dungeon_id + "_best_score", score);
	}


}
