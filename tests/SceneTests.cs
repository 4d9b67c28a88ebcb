using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests
{
	// what the stand-ins print (sounds, ads, addresses) while act runs
	static string Printed(Action act)
	{
		TextWriter was = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		// The console writer is put back even if the action throws.
		try { act(); } finally { Console.SetOut(was); }
		return sw.ToString();
	}

	static float Alpha(string name) { return Host.Find(name).GetComponent<tk2dBaseSprite>().color.a; }

	[Fact]
	public void LogoFadesAndTitleMoveEndAndCallBack()
	{
		Play.Begin();
		Host.Load("LogoScene");
		int done = 0;
		Host.Find("logo_image").GetComponent<FadeIn>().SetCallback(() => done++);
		Host.Find("company").GetComponent<SimpleFadeIn>().on_play_done = () => done++;
		Host.Find("curtain").GetComponent<SimpleFadeOut>().on_play_done = () => done++;
		Host.Find("title").GetComponent<MoveTo>().SetCallback(() => done++);
		Assert.Equal(0, Alpha("logo_image"));
		Host.Wait(0.7f);
		// All four callbacks fire within 0.7 s and leave the logo and company fully shown, the
		// curtain clear and the title at x 0.
		Assert.Equal(4, done);
		Assert.Equal(1, Alpha("logo_image"));
		Assert.Equal(1, Alpha("company"));
		Assert.Equal(0, Alpha("curtain"));
		Assert.Equal(0, Host.Find("title").transform.position.x);
	}

	[Fact]
	public void BattleMoversRunAndStop()
	{
		Play.Begin(2);
		GameDB.WriteToPetBox(1, 1);
		Host.Load("BattleScene");
		GameObject cam = GameObject.FindWithTag("MainCamera");
		bool shaken = false;
		cam.GetComponent<SimpleShake>().on_play_done = () => shaken = true;
		Host.Wait(6);
		// The shake finishes within six seconds and returns the camera to x 0.
		Assert.True(shaken);
		Assert.Equal(0, cam.transform.position.x, 3);

		GameObject pet = Host.Find("Monster1(Clone)");
		float y = pet.transform.position.y;
		Host.Wait(0.2f);
		Assert.NotEqual(y, pet.transform.position.y);
		// Stop takes effect on the next frame; after it the pet's y stays fixed.
		pet.GetComponent<SimpleFloat>().Stop();
		Host.Frame();
		y = pet.transform.position.y;
		Host.Wait(0.2f);
		Assert.Equal(y, pet.transform.position.y);

		DamageText.Play(Host.Find("battle").GetComponent<DungeonBattleController>().skill_damage_text, pet, "12");
		Host.Wait(0.5f);
		GameObject damage = Host.Find("skill_damage(Clone)");
		Assert.Equal("12", damage.GetComponent<tk2dTextMesh>().text);
		// The damage text rises above the pet and is gone about 1.1 s after it was played.
		Assert.True(damage.transform.position.y > pet.transform.position.y);
		Host.Wait(0.6f);
		Assert.Null(Host.Find("skill_damage(Clone)"));

		pet.GetComponent<PlayerMotionController>().PlayLose();
		// PlayLose hides the renderer at once and shows it again after 0.1 s, then deactivates the
		// pet within a second.
		Assert.False(pet.GetComponent<Renderer>().enabled);
		Host.Wait(0.1f);
		Assert.True(pet.GetComponent<Renderer>().enabled);
		Host.Wait(1);
		Assert.False(pet.activeSelf);
	}

	[Fact]
	public void MapCameraSwipesWithinItsEndsAndCloudComesBack()
	{
		Play.Begin();
		Host.Load("MapScene");
		GameObject cam = GameObject.FindWithTag("MainCamera");
		Host.Swipe(-100);
		// A swipe of -100 moves the camera to x 3, and the sky follows one frame later.
		Assert.Equal(3, cam.transform.position.x, 3);
		Host.Frame();
		Assert.Equal(3, Host.Find("sky").transform.position.x, 3);
		Host.Swipe(-5000);
		// Large swipes stop at endX and at 0.
		Assert.Equal(cam.GetComponent<MovingCamera>().endX, cam.transform.position.x, 3);
		Host.Swipe(5000);
		Assert.Equal(0, cam.transform.position.x, 3);
		// "swipe" with no amount prints the command list.
		Assert.Contains("commands:", Printed(() => Host.Run("swipe")));

		Transform cloud = Host.Find("cloud").transform;
		float x = cloud.position.x;
		Host.Wait(0.5f);
		// The cloud drifts right, then within 12 seconds comes back to the left of its start.
		Assert.True(cloud.position.x > x);
		Host.Wait(12);
		Assert.True(cloud.position.x < cloud.GetComponent<Cloud>().start);
	}

	[Fact]
	public void MusicAndSoundFollowTheirSwitches()
	{
		Play.Begin();
		string printed = Printed(() => Host.Load("MapScene"));
		Assert.Contains("~ map_bgm", printed);
		var music = GameObject.FindWithTag("MUSIC_PLAYER").GetComponent<KpMusicPlayer>();

		music.SoundOn = false;
		// With sound off, clicking a dungeon plays no button sound.
		Assert.DoesNotContain("~ button", Printed(() => Host.Click("dungeon_1")));
		music.SoundOn = true;
		Assert.Contains("~ button", Printed(() => music.PlaySound("button")));

		Assert.Contains("~ map_bgm stopped", Printed(() => music.MusicOn = false));
		// While music is off, PlayMusic prints nothing; turning music back on restarts the map
		// music.
		Assert.Equal("", Printed(() => music.PlayMusic("map_bgm")));
		Assert.Contains("~ map_bgm", Printed(() => music.MusicOn = true));
	}

	[Fact]
	public void MoreAppsBoxShowsOneAppAtRandomAndOpensIt()
	{
		Play.Begin(3);
		Host.Load("AgitScene");
		var names = new HashSet<string>();
		// Eight opens of the box with seed 3 show both app names. Each round closes the box with
		// quit_no before Escape opens it again.
		for (int i = 0; i < 8; i++)
		{
			Host.Key(KeyCode.Escape);
			names.Add(Host.Find("more_ad_name").GetComponent<tk2dTextMesh>().text);
			Host.Click("quit_no");
		}
		Assert.Equal(new[] { Language.Get("MORE_APP_NAME"), Language.Get("MORE_APP_2_NAME") }, new SortedSet<string>(names));
		Host.Key(KeyCode.Escape);
		// The address opened depends on which app name the box shows.
		string url = Host.Find("more_ad_name").GetComponent<tk2dTextMesh>().text == Language.Get("MORE_APP_NAME") ? "com.kp.moregames" : "com.kp.petfarm";
		Assert.Contains("open market://details?id=" + url, Printed(() => Host.Click("more_ad")));
	}

	[Fact]
	public void EverySixthScreenShowsAnInterstitial()
	{
		Play.Begin();
		string five = "";
		// Five loads alternating map and shop load an ad but show none; the sixth load shows it.
		for (int i = 0; i < 5; i++) five += Printed(() => Host.Load(i % 2 == 0 ? "MapScene" : "ShopScene"));
		Assert.Contains("(ad) interstitial loaded", five);
		Assert.DoesNotContain("(ad) interstitial shown", five);
		Assert.Contains("(ad) interstitial shown", Printed(() => Host.Load("MapScene")));

		// an ad that is not ready on the sixth try is loaded, and shown on the next
		Assert.False(KpSkippableInterstitialAd.TryShowInsterstitialAd(6));
		AdmobAdListener.isInterstitialAdReady = false;
		for (int i = 0; i < 4; i++) Assert.False(KpSkippableInterstitialAd.TryShowInsterstitialAd(6));
		Assert.Contains("loaded", Printed(() => Assert.False(KpSkippableInterstitialAd.TryShowInsterstitialAd(6))));
		Assert.True(KpSkippableInterstitialAd.TryShowInsterstitialAd(6));
	}
}
