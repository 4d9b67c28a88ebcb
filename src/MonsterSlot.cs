/*
 * Shows a monster in a KpSlot with a "Lv<level> <name>" label and an HP bar set without animation.
 * Refresh reads the monster stored by Load, so Load must come first.
 */
using UnityEngine;

public class MonsterSlot : MonoBehaviour {
	public KpSlot slot;
	public tk2dTextMesh name_text;
	public KpProgressBar hp_bar;

	Monster monster;

	public void Load (Monster monster) {
		this.monster = monster;
		slot.Load(monster.gameObject);
		Refresh();
	}

	public void Refresh () {
		name_text.text = "Lv" + monster.level + " " + monster.monster_name;
		name_text.Commit();
		hp_bar.Set(monster.curr_hp, monster.full_hp, false);
	}
}
