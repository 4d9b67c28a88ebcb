/*
 * Skill test bench. It builds a grid of buttons, one per scene object tagged SKILL or one per
 * consecutive Skills/SkillN resource. Clicking a button plays that skill from player to enemy.
 * When the skill finishes, a copy plays back from enemy to player, and is_enemy_turn alternates so
 * the exchange ends after that reply.
 */
using UnityEngine;

public class SkillTestSceneController : MonoBehaviour {

	public tk2dUIItem basic_button;
	public GameObject button_container;
	public Monster player;
	public Monster enemy;

	private tk2dUIItem[] buttons;
	private bool is_enemy_turn;
	private Skill curr_skill;
	private GameObject[] test_skill_objs;

	public bool load_from_resource;
	/// <summary>
	/// Upper bound on resource skills tried and the size of the button array in resource mode.
	/// </summary>
	private int total_skill_count = 100;

	void Start () {
		if(load_from_resource) LoadFromResource();
		else LoadByTag ();
	}

	void LoadByTag () {
		int h_seq = 0;
		int v_seq = 0;
		float width = KpHelper.GetAnyWidth(basic_button.gameObject);
		float height = KpHelper.GetAnyHeight(basic_button.gameObject);
		
		test_skill_objs = GameObject.FindGameObjectsWithTag("SKILL");
		buttons = new tk2dUIItem[test_skill_objs.Length];


		
		for(int i=0; i<test_skill_objs.Length; i++) {
			GameObject new_button = Instantiate(basic_button.gameObject,basic_button.transform.position, Quaternion.identity) as GameObject;
			new_button.GetComponent<KpButton>().SetButtonName(test_skill_objs[i].name);
			new_button.GetComponent<tk2dUIItem>().OnClickUIItem += OnButtonClick;
			new_button.transform.parent = button_container.transform;
			// Buttons fill rows of five: index 7 lands in column 2 of row 1.
			new_button.transform.Translate(Vector3.right*h_seq*width);
			new_button.transform.Translate(Vector3.down*v_seq*height);
			
			if(++h_seq >= 5) {
				h_seq = 0;
				v_seq ++;
			}
			
			buttons[i] = new_button.GetComponent<tk2dUIItem>();

			// The tagged originals are hidden so they stay out of play. Clicks use instantiated
			// copies.
			test_skill_objs[i].SetActive(false);
		}
		
		basic_button.gameObject.SetActive(false);
	}

	void LoadFromResource () {
		buttons = new tk2dUIItem[total_skill_count];

		int h_seq = 0;
		int v_seq = 0;
		float width = KpHelper.GetAnyWidth(basic_button.gameObject);
		float height = KpHelper.GetAnyHeight(basic_button.gameObject);
		
		for(int i=0; i<total_skill_count; i++) {


			// Loading stops at the first missing number. If Skill13 is absent, Skill1 to Skill12
			// give 12 buttons and the remaining array entries stay null.
			if(Resources.Load("Skills/Skill" + (i+1)) == null) break;
			GameObject new_button = Instantiate(basic_button.gameObject,basic_button.transform.position, Quaternion.identity) as GameObject;
			new_button.GetComponent<KpButton>().SetButtonName("Skill" + (i+1));
			new_button.GetComponent<tk2dUIItem>().OnClickUIItem += OnButtonClick;
			new_button.transform.parent = button_container.transform;
			new_button.transform.Translate(Vector3.right*h_seq*width);
			new_button.transform.Translate(Vector3.down*v_seq*height);
			
			if(++h_seq >= 5) {
				h_seq = 0;
				v_seq ++;
			}
			
			buttons[i] = new_button.GetComponent<tk2dUIItem>();
		}
		
		basic_button.gameObject.SetActive(false);
	}

	void OnButtonClick (tk2dUIItem button) {
		// The clicked button's index picks the skill: index i maps to Skill.GetSkill(i+1) or to
		// the i-th tagged object.
		for(int i=0; i<buttons.Length; i++) {
			if(button == buttons[i]) {

				if(load_from_resource) {
					curr_skill = Skill.GetSkill(i+1);
				}
				else {
					// The original is briefly activated so the instantiated copy starts active,
					// then it is hidden again.
					test_skill_objs[i].SetActive(true);
					curr_skill = Instantiate(test_skill_objs[i]).GetComponent<Skill>();
					test_skill_objs[i].SetActive(false);
				}
				
				curr_skill.Load(player,enemy,OnSkillPlayDone);
				curr_skill.Play();
			}
		}
	}

	/// <summary>
	/// The first callback, for the player's skill, replays a copy against the player. The second
	/// callback only clears the flag. Both destroy the finished skill object.
	/// </summary>
	void OnSkillPlayDone(Skill skill) {
		if(is_enemy_turn) {
			is_enemy_turn = false;
		}
		else {
			is_enemy_turn = true;

			curr_skill = Instantiate(skill.gameObject).GetComponent<Skill>();
			curr_skill.Load(enemy,player,OnSkillPlayDone);
			curr_skill.Play ();
		}
		Destroy (skill.gameObject);
	}
}
