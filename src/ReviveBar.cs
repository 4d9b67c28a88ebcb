/*
 * Counts down a dead pet's revive wait, updating the bar and the remaining-time text once a
 * second. When the wait is over it revives the pet and reports its id through on_revive.
 */
using UnityEngine;
using System;
using System.Collections;

public class ReviveBar : MonoBehaviour {
	public delegate void OnRevive(int pet_id);
	public OnRevive on_revive;
	public KpProgressBar progress_bar;

	public void Play (Monster pet) {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(_Play(pet));
	}

	IEnumerator _Play (Monster pet) {
		string string_die = KpDB.ReadDieDateTimeString(pet.monster_id, 1);
		// With no stored death time, MinValue makes the wait already over, so the pet revives
		// almost at once.
		DateTime die_time = string.IsNullOrEmpty(string_die) ? DateTime.MinValue : DateTime.Parse(string_die);
		int wait_second = GameInfo.REVIVE_WAIT_MINUTE * 60;
		float pass_second;
		while((pass_second = (float)(DateTime.Now - die_time).TotalSeconds) < wait_second) {
			progress_bar.SetValue(pass_second, wait_second, false);
			progress_bar.SetText(((int)(wait_second - pass_second)).ToTimeStringFromSecond());
			yield return new WaitForSeconds(1);
		}
		yield return null;
		pet.Revive();
		if(on_revive != null) on_revive(pet.monster_id);
	}
}
