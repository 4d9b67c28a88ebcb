/*
 * Shows gold, gem and stamina with a countdown to the next stamina point. A coroutine started on
 * enable calls RefreshStamina once a second; that adds any stamina that has been earned and then
 * redraws every text through Refresh.
 */
using UnityEngine;
using System;
using System.Collections;

public class GlobalInformationBar : MonoBehaviour {
	public tk2dTextMesh gold_text;
	public tk2dTextMesh gem_text;
	public tk2dTextMesh stamina_text;
	public tk2dTextMesh stamina_time_text;

	void OnEnable () {
		StartCoroutine(_CheckStamina());
	}

	IEnumerator _CheckStamina () {
		while(true) {
			RefreshStamina();
			yield return new WaitForSeconds(1);
		}
	}

	public void Refresh () {
		SetText(gold_text, GameDB.gold.ToString().ToMoney());
		SetText(gem_text, GameDB.gem.ToString().ToMoney());
		SetText(stamina_text, GameDB.stamina + "/" + GameInfo.MAX_STAMINA_COUNT);
	}

	public void RefreshStamina () {
		string time_left = string.Empty;
		string string_use = KpDB.ReadStaminaUseDateTimeString();
		if(string_use != null && string_use.Length > 0) {
			DateTime use_time = DateTime.Parse(string_use);
			int wait_second = GameInfo.STAMINA_WAIT_MINUTE * 60;
			// Counts whole waiting periods since the last use. For example, with 600-second
			// periods and 1500 seconds gone, give is 2.
			int give = (int)((DateTime.Now - use_time).TotalSeconds / wait_second);
			if(give > 0) {
				GameDB.stamina += give;
				// Moves the stored time forward by whole periods only, so partial progress is
				// kept: in the example it moves 1200 seconds, and 300 seconds have already passed
				// toward the next point.
				use_time = use_time.AddSeconds(give * wait_second);
			}
			if(GameDB.stamina >= GameInfo.MAX_STAMINA_COUNT) {
				// At the cap the timestamp is removed, so no countdown is shown until stamina is
				// used again.
				KpDB.RemoveStaminaUseDateTimeString();
			}
			else {
				if(give > 0) KpDB.WriteStaminaUseDateTimeString(use_time);
				time_left = ((int)(wait_second - (DateTime.Now - use_time).TotalSeconds)).ToTimeStringFromSecond();
			}
		}
		SetText(stamina_time_text, time_left);
		Refresh();
	}

	void SetText (tk2dTextMesh mesh, string str) {
		mesh.text = str;
		mesh.Commit();
	}
}
