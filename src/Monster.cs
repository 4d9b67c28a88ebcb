/*
 * Describes a monster prefab whose level, exp, HP and MP are saved in KpDB under a per-monster key
 * prefix, so copies with one monster_id share progress. Stats grow from base values with level,
 * and exp overflow raises the level. GetMonster and GetRandomEnemy instantiate prefabs from
 * Resources by id.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
	public enum BattleType { NORMAL, FIRE, WATER, GRASS }

	/// <summary>
	/// Rows are the skill's type and columns the defender's, in enum order. For example, FIRE
	/// against GRASS gives 0.5, which Skill.Load turns into a 1.5 damage factor.
	/// </summary>
	public static float[,] battle_type_attack_weight_chart = {
		{ 0, 0, 0, 0 },
		{ 0, 0, -0.5f, 0.5f },
		{ 0, 0.5f, 0, -0.5f },
		{ 0, -0.5f, 0.5f, 0 }
	};

	public int monster_id;
	public string monster_name;
	public BattleType battle_type;
	public int[] skill_ids;
	public string greet;
	public bool is_boss;
	public int base_hp = 30;
	public int base_mp = 10;
	public int base_attack = 10;
	public int base_defence = 10;

	string prefix { get { return KpDB.GetMonPrefix(monster_id, 1); } }

	public int level
	{
		get { return KpDB.ReadInt(prefix + "level", 1); }
		set { KpDB.Write(prefix + "level", value); }
	}

	public int exp
	{
		get { return KpDB.ReadInt(prefix + "exp", 0); }
		set
		{
			// Each pass spends goal_exp at the current level and then raises the level. For
			// example, 12 exp at level 1 becomes level 2 with 7 left, because level 2 needs 10.
			while (value >= goal_exp)
			{
				value -= goal_exp;
				level++;
			}
			KpDB.Write(prefix + "exp", value);
		}
	}

	public int goal_exp { get { return level * 5; } }
	public int full_hp { get { return Grow(base_hp); } }
	public int full_mp { get { return Grow(base_mp); } }
	public int curr_attack { get { return Grow(base_attack); } }
	public int curr_defence { get { return Grow(base_defence); } }

	public int curr_hp
	{
		get { return KpDB.ReadInt(prefix + "curr_hp", full_hp); }
		set { KpDB.Write(prefix + "curr_hp", System.Math.Clamp(value, 0, full_hp)); }
	}

	public int curr_mp
	{
		get { return KpDB.ReadInt(prefix + "curr_mp", full_mp); }
		set { KpDB.Write(prefix + "curr_mp", System.Math.Clamp(value, 0, full_mp)); }
	}

	int Grow(int base_value)
	{
		// Integer division adds a fifth of the base per level above 1, rounded down. For example,
		// base 30 at level 4 gives 30 + 90/5 = 48.
		return base_value + base_value * (level - 1) / 5;
	}

	public static Monster GetMonster(int id)
	{
		Monster monster = ((GameObject)Instantiate(Resources.Load("Monsters/Monster" + id))).GetComponent<Monster>();
		if (KpDB.ReadString(monster.prefix + "curr_hp") == null)
			monster.curr_hp = monster.full_hp;
		return monster;
	}

	public static Monster GetRandomEnemy(int dungeon_id, bool is_boss)
	{
		int id = GameInfo.ENEMY_ID_WEIGHT + dungeon_id * GameInfo.ENEMY_DUNGEON_ID_WEIGHT + (is_boss ? GameInfo.ENEMY_BOSS_ID_WEIGHT : 0);
		int count = 0;
		// Counts consecutive prefabs after id, so a gap ends the count. The pick is uniform among
		// id+1 to id+count.
		while (Resources.Load("Monsters/Monster" + (id + count + 1)) != null)
			count++;
		return GetMonster(id + Random.Range(1, count + 1));
	}

	public void PlayFloat()
	{
		if (GetComponent<SimpleFloat>() == null)
			gameObject.AddComponent<SimpleFloat>();
	}

	public void Revive()
	{
		curr_hp = full_hp;
		curr_mp = full_mp;
		ZDatabase.instance.RemoveField(prefix + "die_datetime");
	}
}
