/*
 * Loads a skill prefab by id. Load works out this use's HP and MP effects from the attacker and
 * defender. Play then grows the effect at the target over duration and calls the callback once.
 */
using UnityEngine;
using System.Collections;

public class Skill : MonoBehaviour
{
	public enum PowerRank { WEAK, NORMAL, STRONG }
	public delegate void OnPlayDone(Skill skill);

	public string skill_name;
	public Monster.BattleType battle_type;
	public PowerRank power_rank = PowerRank.NORMAL;
	public int cost_hp;
	public int cost_mp;
	public int apply_hp;
	public int apply_mp;
	public float duration = 1;

	public int current_cost_hp;
	public int current_cost_mp;
	public int current_apply_hp;
	public int current_apply_mp;

	OnPlayDone on_play_done;
	Transform target;

	public static Skill GetSkill(int id)
	{
		return ((GameObject)Instantiate(Resources.Load("Skills/Skill" + id))).GetComponent<Skill>();
	}

	public void Load(Monster attacker, Monster defender, OnPlayDone callback)
	{
		on_play_done = callback;
		float weight = Monster.battle_type_attack_weight_chart[(int)battle_type, (int)defender.battle_type];
		// For example, weight 0.5, attack 12 and defence 10 give a factor of 1.5 * 12 / 10 = 1.8.
		float rate = (1 + weight) * attacker.curr_attack / defender.curr_defence;
		float heal = attacker.curr_attack / 10f;
		current_cost_hp = cost_hp;
		current_cost_mp = cost_mp;
		current_apply_hp = Apply(apply_hp, rate, heal);
		current_apply_mp = Apply(apply_mp, rate, heal);
		target = (apply_hp > 0 ? attacker : defender).transform;
	}

	int Apply(int value, float rate, float heal)
	{
		// A negative value is damage scaled by rate and is at least 1 point. A zero or positive
		// value scales with a tenth of attack. For example, -5 at rate 1.8 gives -9, and 3 with
		// attack 12 gives 4.
		return value < 0 ? System.Math.Min(-1, Mathf.RoundToInt(value * rate)) : Mathf.RoundToInt(value * heal);
	}

	public void Play()
	{
		StartCoroutine(_Play());
	}

	IEnumerator _Play()
	{
		transform.position = target.position - Vector3.forward;
		for (int i = 1; i <= 5; i++)
		{
			transform.localScale = new Vector3(0.5f + i * 0.2f, 0.5f + i * 0.2f, 1);
			yield return new WaitForSeconds(duration / 5);
		}
		// The callback is cleared before it runs, so it fires only once even if Play is started
		// again.
		OnPlayDone callback = on_play_done;
		on_play_done = null;
		if (callback != null)
			callback(this);
	}
}
