/*
 * Labels a button with a skill's name and MP cost read from the skill's prefab. Each tap
 * instantiates a fresh Skill and passes it to on_click.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour
{
	public delegate void OnClick(Skill skill);
	public OnClick on_click;
	public tk2dTextMesh name_text;

	tk2dUIItem button;
	int skill_id;

	void Awake()
	{
		button = GetComponent<tk2dUIItem>();
	}

	void OnEnable()
	{
		button.OnClickUIItem += OnButtonClick;
	}

	void OnDisable()
	{
		button.OnClickUIItem -= OnButtonClick;
	}

	public void Load(int skill_id)
	{
		this.skill_id = skill_id;
		Skill skill = ((GameObject)Resources.Load("Skills/Skill" + skill_id)).GetComponent<Skill>();
		// For example, cost_mp -4 adds " 4MP", while a zero or positive cost adds nothing.
		name_text.text = skill.skill_name + (skill.cost_mp < 0 ? " " + -skill.cost_mp + "MP" : "");
		name_text.Commit();
	}

	void OnButtonClick(tk2dUIItem item)
	{
		if (on_click != null)
			on_click(Skill.GetSkill(skill_id));
	}
}
