/*
 * Checks the starter pack given on first start, the save file's stored form and the move of old
 * egg counts to new ids.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void FirstStartGivesStarterPackOnce()
	{
		Play.Begin();
		// A second run through the logo gives the same totals, so the pack is given only once.
		for (int run = 0; run < 2; run++)
		{
			Host.Load("LogoScene");
			Host.Wait(1.1f);
			Assert.Equal("AgitScene", Application.loadedLevelName);
			Assert.Equal(1000, GameDB.gold);
			Assert.Equal(10, GameDB.gem);
			Assert.Equal(GameInfo.MAX_STAMINA_COUNT, GameDB.stamina);
			for (int i = 1; i <= GameInfo.TOTAL_ITEM_COUNT; i++)
				Assert.Equal(2, GameDB.ReadItemRemainCount(i));
			Assert.Equal(1, GameDB.ReadFromPetBox(1));
			Assert.Equal(1, KpDB.ReadCaptureCount(1, 1));
			Assert.Equal(4f, KpDB.GameVersion);
			Assert.Contains("1,000", Host.Look());
		}
		foreach (string line in File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")))
		{
			string[] kv = line.Split('\t');
			// Each stored value in the file, after its tab, differs from what KpDB reads for its
			// key, so values are not kept as plain text.
			Assert.NotEqual(kv[1], KpDB.ReadString(kv[0]));
		}
	}

	[Fact]
	public void OldEggsMoveToNewEggs()
	{
		Play.Begin();
		// A version-2 save with egg counts under the old keys. Loading the logo moves them to egg
		// ids 1 and 4 and leaves the old total at 0.
		KpDB.GameVersion = 2f;
		KpDB.AddRemainEggCount(1, 1, 3);
		KpDB.AddRemainEggCount(2, 2, 1);
		Host.Load("LogoScene");
		Host.Frame();
		Assert.Equal(new[] { 3, 0, 0, 1 }, new[] { GameDB.ReadRemainEggCount(1), GameDB.ReadRemainEggCount(2), GameDB.ReadRemainEggCount(3), GameDB.ReadRemainEggCount(4) });
		Assert.Equal(0, KpDB.ReadTotalRemainEggCount());
	}
}
