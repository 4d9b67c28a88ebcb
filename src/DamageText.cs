/*
 * Floating damage number: a prefab is cloned, placed on a target, tweened upward and destroyed
 * when the tween ends. The battle type variant also shows a type icon and a coloured judgement
 * text before playing.
 */
using UnityEngine;
using Holoville.HOTween;

public class DamageText : MonoBehaviour 
{
	public tk2dTextMesh damage_text;
	public BattleTypeIcon option_battle_type_icon;
	public tk2dTextMesh option_battle_type_judge_text;
	
	void Awake()
	{
		
	}

	void Play(GameObject target, string damage)
	{
		damage_text.gameObject.SetActive(true);
		damage_text.text = damage;
		damage_text.Commit();

		Vector3 new_pos = target.transform.position;
    	new_pos.z = -80.0f;

    	// The text is placed at the target's x and y with z fixed at -80, then tweened 1 unit up
    	// over 1 second.
    	KpHelper.SetPos(gameObject, new_pos.x, new_pos.y, -80.0f);
    	new_pos.y = new_pos.y + 1;

    	HOTween.To (transform, 1.0f, 
    		new TweenParms().Prop("position", new_pos).OnComplete(OnDamageNumberShowDone));
	}

	void OnDamageNumberShowDone()
	{
		// It destroys itself when the tween completes, so each call leaves no object behind.
		Destroy(gameObject);	
	}
	
	public static void Play(DamageText prefab, GameObject target, string damage)
	{
		DamageText dt = Instantiate(prefab.gameObject).GetComponent<DamageText>();
		dt.Play(target, damage);
	}
	
	public static void PlayBattleTypeJudge(DamageText prefab, GameObject target, string damage, Monster.BattleType battle_type, string judge_msg, Color color)
	{
		DamageText dt = Instantiate(prefab.gameObject).GetComponent<DamageText>();
		
		// Icon and judgement text are filled in on the clone before Play starts the tween.
		dt.option_battle_type_icon.SetIcon(battle_type);
		
		dt.option_battle_type_judge_text.text = judge_msg;
		dt.option_battle_type_judge_text.color = color;
		dt.option_battle_type_judge_text.Commit();
		
		dt.Play(target, damage);
	}
}
