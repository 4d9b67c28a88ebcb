/*
 * Checks the shop, selling and using items from the bag, egg hatching, gifts and refused uses,
 * mostly through clicks on the bag. Bag sets up a player with seed 2 and writes the counts and hp
 * straight into the save before the scene loads. None of these tests loads the logo, so gold, gems
 * and counts start from what each test writes.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
	static string T(string name) { return Host.Find(name).GetComponent<tk2dTextMesh>().text; }

	/// <summary>
	/// -1 shows that no hp was stored.
	/// </summary>
	static int Hp() { return KpDB.ReadInt("mon1_1_curr_hp", -1); }

	// a player at home with two of an item and one of an egg, the bag open
	static void Bag(int item_id, int egg_id = 0, int hp = 40, string scene = "AgitScene")
	{
		Play.Begin(2);
		GameDB.WriteToPetBox(1, 1);
		GameDB.WriteItemRemainCount(item_id, 2);
		// Id 0 is passed for whichever of item or egg a test does not use.
		GameDB.WriteRemainEggCount(egg_id, 1);
		KpDB.Write("mon1_1_curr_hp", hp);
		Host.Load(scene);
		// In the battle scene the bag may be reachable only after messages are dismissed, so up to
		// 20 tries are made, one second apart.
		for (int i = 0; i < 20 && !Host.Click("bag"); i++)
		{
			Host.Click("msg_ok");
			Host.Wait(1);
		}
	}

	[Fact]
	public void ShopBuysWithGoldAndRefusesTooFewGems()
	{
		Play.Begin();
		GameDB.gold = 1000;
		GameDB.gem = 10;
		Host.Load("ShopScene");
		Host.Click("shop_item", 1);
		Host.Click("buy");
		// Item 1 costs 100 gold. Item 5 needs more than the 10 gems held, so the gems and count
		// stay unchanged and a message is shown.
		Assert.Equal(900, GameDB.gold);
		Assert.Equal(1, GameDB.ReadItemRemainCount(1));
		Assert.Equal("x1", T("shop_item_count"));
		Host.Click("shop_item", 5);
		Host.Click("buy");
		Assert.Equal(10, GameDB.gem);
		Assert.Equal(0, GameDB.ReadItemRemainCount(5));
		Assert.Equal("REQUIRE_GEM".Tr(), T("ok_box_msg"));
	}

	[Fact]
	public void BagSellsAnItemForItsPrice()
	{
		Bag(1);
		Host.Click("sell");
		Host.Click("bag_ask_ok");
		// Gold starts at 0 here, so the 50 is item 1's sell price.
		Assert.Equal(50, GameDB.gold);
		Assert.Equal("x1", T("bag_item_count"));
	}

	[Fact]
	public void PotionHealsTheHurtPet()
	{
		Bag(1, 0, 5);
		Host.Click("use");
		Host.Click("bag_ask_ok");
		// The potion heals 5 hp to 35 and uses one of the two.
		Assert.Equal(35, Hp());
		Assert.Equal(1, GameDB.ReadItemRemainCount(1));
	}

	[Fact]
	public void EggHatchesIntoAPetOfTheHome()
	{
		Bag(0, 3);
		Host.Click("use");
		int id = GameDB.ReadFromPetBox(2);
		// Egg 3 hatches into monster 5 or 6 in slot 2, counts one capture and is used up.
		Assert.Contains(id, new[] { 5, 6 });
		Assert.Equal(1, KpDB.ReadCaptureCount(id, 1));
		Assert.Equal(0, GameDB.ReadRemainEggCount(3));
		Host.Click("hatch_ok");
		Assert.Null(Host.Find("tamago_box(Clone)"));
		Assert.Contains("bag_empty", Host.Look());
		Host.Load("AgitScene");
		Assert.True(Host.Click("pet(Clone)", 2));
		Assert.Equal(id, GameDB.PetId);
	}

	[Fact]
	public void FullPetBoxKeepsTheEgg()
	{
		Bag(0, 1);
		// Every slot is filled, so hatching is refused and the egg stays in the bag.
		for (int i = 1; i <= GameInfo.MAX_PET_SLOT_COUNT; i++)
			GameDB.WriteToPetBox(i, 1);
		Host.Click("use");
		Assert.Equal("PET_BOX_FULL_MSG".Tr(), T("hatch_msg"));
		Host.Click("hatch_ok");
		Assert.Equal(1, GameDB.ReadRemainEggCount(1));
		Assert.Equal("x1", T("bag_item_count"));
	}

	[Fact]
	public void GiftsAndRewardEggsFollowTheirIds()
	{
		Play.Begin();
		for (int i = 1; i <= GameInfo.TOTAL_GIFT_COUNT; i++)
			Gift.GetGift(i).GiveItem();
		// Expected totals after every gift is given once: gold, gems, and items 6 and 7.
		Assert.Equal(new[] { 500, 3, 1, 1 }, new[] { GameDB.gold, GameDB.gem, GameDB.ReadItemRemainCount(6), GameDB.ReadItemRemainCount(7) });
		Assert.Equal(3, Egg.GetRewardEggIdByDungeonId(2, false));
		Assert.Equal(4, Egg.GetRewardEggIdByDungeonId(2, true));
	}

	[Theory]
	[InlineData(6, 40, "AgitScene", "PLEASE_USE_PET_COLLAR_IN_COLLECTION_SCENE")]
	[InlineData(5, 40, "BattleScene", "CAN_NOT_USE_WHILE_BATTLE")]
	[InlineData(5, 40, "AgitScene", "CANNOT_USE_NOW")]
	[InlineData(1, 0, "AgitScene", "REQUIRE_REVIVE_MSG")]
	public void UseIsRefused(int item_id, int hp, string scene, string msg)
	{
		Bag(item_id, 0, hp, scene);
		Host.Click("use");
		Assert.Contains(msg.Tr(), T("bag_msg_msg"));
		Host.Click("bag_msg_ok");
		// Each refusal leaves both the item count and the pet's hp as set up.
		Assert.Equal(2, GameDB.ReadItemRemainCount(item_id));
		Assert.Equal(hp, Hp());
	}
}
