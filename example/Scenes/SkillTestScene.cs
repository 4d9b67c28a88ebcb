/*
 * Builds the skill test scene: a controller set to load from resources, a template skill button,
 * and two monsters fetched by id and placed as player and enemy.
 */
using UnityEngine;

public static class SkillTestScene
{
	public static void Build()
	{
		Make.Common("test_bgm");
		var c = Make.Add<SkillTestSceneController>("skill_test");
		c.load_from_resource = true;
		c.button_container = Make.Obj("skill_buttons", null, -2.4f, 3);
		c.basic_button = Make.KpButton("skill", c.button_container).GetComponent<tk2dUIItem>();
		c.basic_button.transform.position = new Vector3(-2.4f, 3, 0);
		c.player = Monster.GetMonster(1);
		// Both monsters are placed at z -20, on opposite sides of the screen.
		c.player.transform.position = new Vector3(-1.5f, -1, -20);
		c.enemy = Monster.GetMonster(21001);
		c.enemy.transform.position = new Vector3(1.5f, 1, -20);
	}
}
