/*
 * Runs the home, map, shop, bag and quit screens by clicking named objects and checks the save,
 * the dead-pet and stamina timers and the message box. Home starts a new player and waits past the
 * logo into the home scene. Dead marks a pet as dead a set number of minutes ago, in the same
 * date-time text form the save uses, so the revive timers can be checked against real time.
 */
using System;
using UnityEngine;
using Xunit;

public class HomeTests
{
	// a new player past the logo, at home
	static void Home()
	{
		Play.Begin();
		Host.Load("LogoScene");
		Host.Wait(1.1f);
	}

	static string T(string name) { return Host.Find(name).GetComponent<tk2dTextMesh>().text; }

	/// <summary>
	/// Builds the hp key for the pet in slot 1 from the save's monster prefix.
	/// </summary>
	static string Hp(int id) { return KpDB.GetMonPrefix(id, 1) + "curr_hp"; }

	static void Dead(int id, int minutes_ago)
	{
		KpDB.Write(Hp(id), 0);
		DateTime t = DateTime.Now.AddMinutes(-minutes_ago);
		KpDB.Write(KpDB.GetMonPrefix(id, 1) + "die_datetime", t.ToShortDateString() + " " + t.ToLongTimeString());
	}

	static void Enter(int dungeon_id)
	{
		Host.Click("dungeon_" + dungeon_id);
		Host.Click("enter");
	}

	[Fact]
	public void PetHomeTapsAPetAndStopsTaming()
	{
		Home();
		Host.Click("stop_tame");
		// With a single pet, stopping taming is refused with a message.
		Assert.Equal("CANNOT_STOP_TAME".Tr(), T("ok_box_msg"));
		GameDB.WriteToPetBox(2, 10001);
		Host.Load("AgitScene");
		Host.Click("pet(Clone)", 2);
		Assert.Equal(10001, GameDB.PetId);
		Host.Click("stop_tame");
		// Choosing "no" keeps both pets. Choosing "ok" removes pet 10001, the active pet falls
		// back to monster 1, and there is no second pet left to tap.
		Host.Click("yn_box_no");
		Assert.Equal(2, GameDB.ReadPetCount());
		Host.Click("stop_tame");
		Host.Click("yn_box_ok");
		Assert.Equal(1, GameDB.ReadPetCount());
		Assert.Equal(1, GameDB.PetId);
		Assert.False(Host.Click("pet(Clone)", 2));
	}

	[Fact]
	public void DeadPetsReviveAfterTheirWait()
	{
		Home();
		GameDB.WriteToPetBox(2, 10001);
		GameDB.PetId = 10001;
		Dead(1, 11);
		Dead(10001, 1);
		Host.Load("AgitScene");
		// Pet 1, dead 11 minutes ago, is revived when the home scene loads, so the wait is at most
		// that long.
		Assert.True(KpDB.ReadInt(Hp(1), 0) > 0);
		// Pet 10001, dead 1 minute ago, shows about nine minutes left; the pattern also accepts
		// 08:5x for when a second passes.
		Assert.Matches("0(9:00|8:5)", T("revive"));
		Host.Load("MapScene");
		Assert.Matches("0(9:00|8:5)", T("revive"));
		// Once pet 10001 has been dead 11 minutes, the map scene revives it and the revive bar is
		// gone after one frame.
		Dead(10001, 11);
		Host.Load("MapScene");
		Host.Frame();
		Assert.Null(Host.Find("revive_bar"));
		Assert.True(KpDB.ReadInt(Hp(10001), 0) > 0);
	}

	[Fact]
	public void MapRefusesEntriesThenSpendsStamina()
	{
		Home();
		Host.Click("map");
		// Entry is refused in this order: the dungeon level is too low, then the pet is dead, then
		// there is no stamina. Only then is one stamina spent, the use time recorded and the
		// battle scene loaded.
		Enter(2);
		Assert.StartsWith("REQUIRE_DUNGEON_LEVEL_MSG".Tr(), T("ok_box_msg"));
		KpDB.Write(Hp(1), 0);
		Enter(1);
		Assert.Equal("REQUIRE_REVIVE_MSG".Tr(), T("ok_box_msg"));
		KpDB.Write(Hp(1), 1);
		GameDB.stamina = 0;
		Enter(1);
		Assert.Equal("REQUIRE_STAMINA".Tr(), T("ok_box_msg"));
		GameDB.stamina = 3;
		Enter(1);
		Assert.Equal(2, GameDB.stamina);
		Assert.NotNull(KpDB.ReadStaminaUseDateTimeString());
		Assert.Equal("BattleScene", Application.loadedLevelName);
	}

	[Fact]
	public void InfoBarGivesStaminaBack()
	{
		Home();
		GameDB.stamina = 5;
		// Stamina 5, last used 25 minutes ago. Two points have come back, so one point takes 10
		// minutes, and the use time moves forward 20 minutes, leaving 5 minutes to the next point.
		KpDB.WriteStaminaUseDateTimeString(DateTime.Now.AddMinutes(-25));
		DateTime used = DateTime.Parse(KpDB.ReadStaminaUseDateTimeString());
		Host.Wait(1);
		Assert.Equal("7/10", T("stamina"));
		Assert.Equal(used.AddMinutes(20), DateTime.Parse(KpDB.ReadStaminaUseDateTimeString()));
		Assert.Matches("0(5:00|4:5)", T("stamina_time"));
		// 100 minutes would give 10 points, but stamina stops at 10/10; the use time is cleared
		// and the countdown text is empty.
		KpDB.WriteStaminaUseDateTimeString(DateTime.Now.AddMinutes(-100));
		Host.Wait(1);
		Assert.Equal("10/10", T("stamina"));
		Assert.Null(KpDB.ReadStaminaUseDateTimeString());
		Assert.Equal("", T("stamina_time"));
	}

	[Fact]
	public void NavigationAndBag()
	{
		Home();
		Host.Click("map");
		Host.Click("home");
		Assert.Equal("AgitScene", Application.loadedLevelName);
		Host.Click("shop");
		Assert.Equal("ShopScene", Application.loadedLevelName);
		Host.Click("close");
		Assert.Equal("AgitScene", Application.loadedLevelName);
		KpDB.Write(Hp(1), 1);
		Host.Click("bag");
		Host.Click("sell");
		Host.Click("bag_ask_ok");
		// 1000 starting gold plus 50 from selling item 1; the potion then heals the pet from 1 hp
		// to 31.
		Assert.Equal("1,050", T("gold"));
		Host.Click("use");
		Host.Click("bag_ask_ok");
		Assert.Equal("31/40", T("hp"));
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Home();
		Host.Key(KeyCode.Escape);
		// A second Escape does not open a second quit box.
		Host.Key(KeyCode.Escape);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "quit(Clone)");
		Host.Click("quit_no");
		Assert.Null(Host.Find("quit(Clone)"));
		Host.Key(KeyCode.Escape);
		Host.Click("quit_ok");
		Assert.True(Application.quit);
	}

	[Fact]
	public void MessageBoxOkAndNo()
	{
		Play.Begin();
		Host.Load("LogoScene");
		KpMessageBox box = Ui.MessageBox("t", null, true);
		int ok = 0, no = 0;
		KpMessageBox.Show(box, "T", "a`b", () => ok++);
		box.on_no = () => no++;
		// A backquote in the message becomes a line break.
		Assert.Equal("a\nb", T("t_msg"));
		Host.Click("t_ok");
		Assert.False(box.gameObject.activeSelf);
		box.do_not_hide_on_ok = true;
		// A second PlayTypeWriter replaces the first text. It shows one character at once and the
		// rest after 0.2 s.
		box.PlayTypeWriter("abc");
		box.PlayTypeWriter("xy");
		Assert.Equal("x", T("t_msg"));
		Host.Wait(0.2f);
		Assert.Equal("xy", T("t_msg"));
		Host.Click("t_ok");
		// With do_not_hide_on_ok set, "ok" still counts but leaves the box open; "no" hides it,
		// for two oks and one no in all.
		Assert.True(box.gameObject.activeSelf);
		Host.Click("t_no");
		Assert.False(box.gameObject.activeSelf);
		Assert.Equal(2, ok);
		Assert.Equal(1, no);
	}
}
