/*
 * Startup logo screen. It loads a bottom banner ad and gives first-run gold and a capture count.
 * When the saved version is below 3.0, it grants migration rewards and moves old egg counts. It
 * then saves the current version and switches to AgitScene after one second.
 */
using UnityEngine;
using System.Collections;


public class LogoController : MonoBehaviour {
	
	void Start () {		
		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.FULL_x1,AdmobAd.AdLayout.BOTTOM);

		if(KpDB.IsFirstUser) {
			GameDB.gold = 1000;
			KpDB.AddCaptureCount(1,1,1);
			KpDB.IsFirstUser = false;
		}

		if(KpDB.GameVersion < 3.0f) {
			
			GameDB.gem += 10;
			GameDB.stamina += GameInfo.MAX_STAMINA_COUNT;
			GameDB.AddItemRemainCount(1,2);
			GameDB.AddItemRemainCount(2,2);
			GameDB.AddItemRemainCount(3,2);
			GameDB.AddItemRemainCount(4,2);
			GameDB.AddItemRemainCount(5,2);
			GameDB.AddItemRemainCount(6,2);
			GameDB.AddItemRemainCount(7,2);

			GameDB.WriteToPetBox(1,GameDB.PetId);

			DoEggMigration();

		}

		// The version is written after the migration block, so a later launch skips that block if
		// GAME_VERSION is not below 3.0.
		KpDB.GameVersion = GameInfo.GAME_VERSION;
		
		StartCoroutine(WaitAndGoScene());
	}

	/// <summary>
	/// Maps the old two-index egg entries onto single ids: 1_1 to 1, 1_2 to 2, 2_1 to 3 and 2_2 to
	/// 4. For each entry with a positive count, it adds the count to the new id and adds the
	/// negated count back to the old entry.
	/// </summary>
	void DoEggMigration() {
		int old_count = KpDB.ReadRemainEggCount(1,1);
		if(old_count > 0) {
			print ("DoEggMigration. Old egg_id : 1_1, count : " + old_count);
			GameDB.AddRemainEggCount(1,old_count);
			KpDB.AddRemainEggCount(1,1,-old_count);
		}
		old_count = KpDB.ReadRemainEggCount(1,2);
		if(old_count > 0) {
			print ("DoEggMigration. Old egg_id : 1_2, count : " + old_count);
			GameDB.AddRemainEggCount(2,old_count);
			KpDB.AddRemainEggCount(1,2,-old_count);
		}
		old_count = KpDB.ReadRemainEggCount(2,1);
		if(old_count > 0) {
			print ("DoEggMigration. Old egg_id : 2_1, count : " + old_count);
			GameDB.AddRemainEggCount(3,old_count);
			KpDB.AddRemainEggCount(2,1,-old_count);
		}
		old_count = KpDB.ReadRemainEggCount(2,2);
		if(old_count > 0) {
			print ("DoEggMigration. Old egg_id : 2_2, count : " + old_count);
			GameDB.AddRemainEggCount(4,old_count);
			KpDB.AddRemainEggCount(2,2,-old_count);
		}
	}

	/// <summary>
	/// The one-second wait keeps the logo visible before the scene changes.
	/// </summary>
	IEnumerator WaitAndGoScene() {
		yield return new WaitForSeconds(1);
		Application.LoadLevel("AgitScene");
	}

}
