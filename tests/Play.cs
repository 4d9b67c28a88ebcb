/*
 * Gives every test a fresh player, and turns off parallel test runs because the save and these
 * statics are shared by all tests.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a new player: an empty save, a seeded chance and the statics of a fresh start.
public static class Play
{
	static Play()
	{
		// The static constructor points the persistent data path at a temp folder before any test
		// reads it.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "petmonster-tests"));
	}

	public static void Begin(int seed = 1)
	{
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(seed);
		DungeonBattleController.load_dungeon_id = 1;
		DungeonBattleController.meter = 0;
		DungeonBattleController.score = 0;
		DungeonBattleController.win_count = 0;
		DungeonBattleController.reward_gold_sum = 0;
		DungeonBattleController.boss_kill_count_for_quest_3 = 0;
		DungeonBattleController.monster_change_count_for_quest_4 = 0;
		KpLevelLoader.prev_scene_name = "ShopScene";
		AdmobAdListener.isInterstitialAdReady = false;
		UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
		// The interstitial try count is private, so it is reset through reflection; without this,
		// the every-sixth-screen count would carry over between tests.
		typeof(KpSkippableInterstitialAd).GetField("_tryCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}
}
