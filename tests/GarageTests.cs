// The main menu and garage and the rules they rest on: upgrade costs, the locked
// countdown, remaining-time formatting, daily reward days, special offers and purchases.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : Play
{
	/// <summary>
	/// Adds 100,000 through the settings screen, so the 1,000 a new game starts with becomes
	/// 101,000; Bikes_BuyWithMoneyOrBeSentToTheShop then leaves 96,000 after the 5,000 Scrambler.
	/// </summary>
	void Rich() { Run("tap SettingsButton Click", "wait 1", "tap Settings AddCash 100000", "tap Settings CloseSettings", "wait 1"); }

	/// <summary>
	/// Buys one level of a row as a player does, revealing the price before pressing purchase, and
	/// returns the log of both steps; when the level can't be afforded the reveal shows the shop
	/// instead, as Upgrades_BuyALevelOrBeSentToTheShop checks.
	/// </summary>
	string Upgrade(string row) { return Run("tap " + row + "Upgrade RevealHidePrice", "wait 0.3", "tap " + row + "Purchase OnPurchasePressed", "wait 0.6"); }

	/// <summary>
	/// Id 0 is the Rookie the garage starts on and 32183 the Scrambler one Next press away, as the
	/// tests below assert.
	/// </summary>
	static GameManager.BikeData Bike(int id) { return GameManager.gameManager.GetBikeData(id); }

	[Fact]
	public void Launch_StartsManagersOnceAndShowsSavedMoney()
	{
		Launch("wait 1");
		Upgrade("Engine");
		// The relaunch must still show $900, the 1,000 to start less the $100 engine level, so the
		// purchase was saved rather than reset.
		Launch("wait 1");
		Assert.Contains("scene: MainScene\nMoney: $900\n", Screen);
		string log = Run("tap Level1 OnButtonPress", "wait 2", "tap GoalScreen OnClickListener", "wait 5",
			"tap PauseButton Click", "wait 1", "tap PauseExit Click", "wait 2");
		Assert.Contains("scene: MainScene\nMoney: $900\n", Screen);
		// Returning from the level must not initialise the store a second time, and the loop below
		// requires each manager on exactly one live object, so reloading the main scene duplicates
		// none.
		Assert.DoesNotContain("Store initialized", log);
		foreach (Type t in new[] { typeof(GameManager), typeof(PreferencesManager), typeof(FacebookManager), typeof(FacebookSDK),
			typeof(OneSignalManager), typeof(AdManager), typeof(Purchaser), typeof(LevelManager) })
			Assert.Single(Engine.Live(), g => g.GetComponent(t) != null);
	}

	[Fact]
	public void DailyReward_ClaimPaysCountsAndHides()
	{
		Launch("wait 1");
		// On a first launch only day 1 can be claimed; its $500 on top of the starting 1,000 makes
		// the $1,500 asserted below.
		Assert.Contains("Day1Title: CLAIM\nDay1Reward: $500\nDay2Title: DAY 2\n", Screen);
		Run("tap ClaimDay1 Click", "wait 1");
		Assert.DoesNotContain("DAILY REWARD", Screen);
		Assert.Contains("Money: $1,500", Screen);
		Assert.Equal(1, GameManager.gameManager.GetDailyRewardDaysClaimed());
	}

	// Unclaimed, it comes back at every launch; claimed, not again the same day.
	[Fact]
	public void DailyReward_NotShownAgainTheSameDayOnceClaimed()
	{
		Launch("wait 1");
		Launch("wait 1");
		Assert.Contains("Day1Title: CLAIM", Screen);
		Run("tap ClaimDay1 Click", "wait 1");
		Launch("wait 1");
		Assert.DoesNotContain("DAILY REWARD", Screen);
		// 1,500 is the starting 1,000 plus day 1's 500, paid once.
		Assert.Equal(1500, GameManager.money);
		Assert.Equal(1, GameManager.gameManager.GetDailyRewardDaysClaimed());
	}

	// A day later the next day's reward; once all five are claimed, the five start over.
	[Fact]
	public void DailyReward_NextDaysThenStartsOverAfterTheFifth()
	{
		Launch("wait 1");
		for (int day = 1; day <= 5; day++)
		{
			Assert.Contains("Day" + day + "Title: CLAIM\n", Screen);
			Run("tap ClaimDay" + day + " Click", "wait 1");
			// Each pass claims that day, moves the clock on one day and relaunches, so the next
			// pass finds the next day offered.
			DaysPass(1);
			Launch("wait 1");
		}
		Assert.Contains("Day1Title: CLAIM\nDay1Reward: $500\n", Screen);
		Run("tap ClaimDay1 Click", "wait 1");
		Assert.DoesNotContain("DAILY REWARD", Screen);
		// The claimed count keeps rising to 6 rather than going back to 1, while the reward
		// offered restarts at day 1.
		Assert.Equal(6, GameManager.gameManager.GetDailyRewardDaysClaimed());
		// 13,500 is the starting 1,000, the five days' rewards and 500 for day 1 again, so days 1
		// to 5 pay 12,000 between them.
		Assert.Equal(13500, GameManager.money);
	}

	[Fact]
	public void LevelList_ShowsUnlockedLevelsAndTheNextCountingDown()
	{
		Launch("wait 1");
		Assert.Contains("LevelNumber: 1\nLevelStatus: NEW LEVEL\n", Screen);
		// Countdowns show minutes and two-digit seconds: a second after launch level 2 has 2 : 2x
		// left, and a minute later 1 : 2x.
		Assert.Matches(@"LockedLevelNumber: 2\nUnlocksIn: 2 : 2\d\n", Screen);
		Run("wait 60");
		Assert.Matches(@"UnlocksIn: 1 : 2\d\n", Screen);
	}

	[Fact]
	public void LockedCountdown_EndUnlocksAndSavesTheLevel()
	{
		// 155 seconds covers level 2's countdown, which showed 2 : 2x a second in.
		string log = Launch("wait 155");
		Assert.Contains("LEVEL UNLOCKED!", log);
		Assert.Contains("LevelNumber: 2\nLevelStatus: UNLOCKED!\n", Screen);
		Assert.DoesNotContain("LockedLevelNumber", Screen);
		// The unlock must survive a relaunch: the count of unlocked levels and level 2's timestamp
		// are read back, and level 3's countdown begins just under five minutes.
		Launch("wait 1");
		Assert.Equal(2, GameManager.levelsUnlocked);
		Assert.True(GameManager.GetLevelData(2).IsLevelTimeStampUnlocked());
		Assert.Contains("LevelNumber: 2\n", Screen);
		Assert.Matches(@"LockedLevelNumber: 3\nUnlocksIn: 4 : 5\d\n", Screen);
	}

	// Scrambler bought and browsed to: it is ridden; browsed on to the locked Enduro: the default Rookie.
	[Theory]
	[InlineData(false, "Scrambler")]
	[InlineData(true, "Rookie")]
	public void StartLevel_RidesTheGaragesBikeOrTheDefault(bool onToLocked, string ridden)
	{
		Launch("wait 1", "tap BikeCamera OnNextPressed");
		Rich();
		Run("tap BuyBikeButton OnBuyPressed");
		if (onToLocked) Run("tap BikeCamera OnNextPressed");
		// The level scene has not yet loaded 0.2 seconds after the press, but has a second later.
		Run("tap Level1 OnButtonPress", "wait 0.2");
		Assert.StartsWith("scene: MainScene", Screen);
		Run("wait 1");
		Assert.StartsWith("scene: 1\n", Screen);
		Assert.Equal(ridden, Host.Find("Bike").GetComponent<BikeInformation>().bikeName);
	}

	[Fact]
	public void Bikes_BuyWithMoneyOrBeSentToTheShop()
	{
		Launch("wait 1", "tap BikeCamera OnNextPressed", "wait 1");
		// One Next press moves the garage camera to x = 10, and a bike not yet bought shows its
		// price and no upgrade rows.
		Assert.Equal(10, Host.Find("BikeCamera").transform.position.x);
		Assert.Contains("BikePrice: $5,000", Screen);
		Assert.DoesNotContain("EngineCost", Screen);
		// With 1,000 against a 5,000 price the buy opens the shop and changes nothing.
		Run("tap BuyBikeButton OnBuyPressed", "wait 1");
		Assert.Contains("ShopMessage", Screen);
		Assert.Equal(1000, GameManager.money);
		Assert.False(Bike(32183).isUnlocked);
		Run("tap Shop Close", "wait 1");
		Rich();
		string log = Run("tap BuyBikeButton OnBuyPressed", "wait 1");
		// 101,000 less the 5,000 price; the bought bike swaps its price for upgrade costs and is
		// reported to analytics and Facebook.
		Assert.Contains("Money: $96,000", Screen);
		Assert.DoesNotContain("BikePrice", Screen);
		Assert.Contains("EngineCost: $", Screen);
		Assert.True(Bike(32183).isUnlocked);
		Assert.Contains("ANALYTICS: BikePurchasePerformed bike_name=Scrambler", log);
		Assert.Contains("Facebook: event bike_purchase 0 {[bike_name, Scrambler]", log);
	}

	[Fact]
	public void Upgrades_BuyALevelOrBeSentToTheShop()
	{
		Launch("wait 1", "tap EngineUpgrade RevealHidePrice", "wait 0.3");
		Assert.Contains("EnginePrice: $100", Screen);
		Run("tap EnginePurchase OnPurchasePressed", "wait 0.6");
		// 1,000 − 100 leaves 900, and the engine row shows its next price, 205, with one lit pip.
		Assert.Contains("Money: $900", Screen);
		Assert.Contains("EngineCost: $205\nEngine1: lit\nBrakesCost", Screen);
		Assert.Equal(1, Bike(0).engineUpgradeLevel);
		// Three armour levels cost 125 + 250 + 375 = 750, leaving 150, below the 500 of the
		// fourth, so its reveal shows the shop and no price.
		for (int i = 0; i < 3; i++) Upgrade("Armour");
		Run("tap ArmourUpgrade RevealHidePrice", "wait 0.3");
		Assert.Equal(150, GameManager.money);
		Assert.DoesNotContain("ArmourPrice", Screen);
		Assert.Contains("ShopMessage", Screen);
		// In the level the bike rides with engine level 1 and armour level 3, which give the speed
		// and joint break force checked below.
		Run("tap Shop Close", "wait 1", "tap Level1 OnButtonPress", "wait 2");
		BikeController bike = Host.Find("Bike").GetComponent<BikeController>();
		Assert.Equal(880, bike.speed, 2);
		Assert.Equal(5100, bike.jointBreakForce, 2);
	}

	// Each row's price climbs by its share of the bike's upgrade total, to MAXED OUT at level 10.
	[Fact]
	public void Upgrades_CostsStepUpPerRowToMaxedOut()
	{
		Launch("wait 1");
		Rich();
		// Forty purchases, ten per row in order, each cost read as the money before less the money
		// after.
		var costs = new System.Collections.Generic.List<int>();
		string log = "";
		foreach (string row in new[] { "Engine", "Brakes", "Armour", "Handling" })
			for (int level = 1; level <= 10; level++)
			{
				int money = GameManager.money;
				log = Upgrade(row);
				costs.Add(money - GameManager.money);
			}
		// These sum to 20,000, the Rookie's full upgrade: Engine 5,625, Brakes 3,125, Armour
		// 6,875, Handling 4,375. They fit level k costing the row's total times k/55 (55 being 1 +
		// … + 10) rounded to the nearest 5: Engine's 102.3, 204.5, 306.8 give 100, 205, 305.
		Assert.Equal(new[] {
			100, 205, 305, 410, 510, 615, 715, 820, 920, 1025,
			55, 115, 170, 225, 285, 340, 400, 455, 510, 570,
			125, 250, 375, 500, 625, 750, 875, 1000, 1125, 1250,
			80, 160, 240, 320, 400, 475, 555, 635, 715, 795 }, costs);
		// Only the last purchase's log is kept, and it is the one that completes the bike.
		Assert.Contains("ANALYTICS: BikeUpgradedFully bike_name=Rookie", log);
		foreach (string row in new[] { "Engine", "Brakes", "Armour", "Handling" })
			Assert.Contains(row + "Cost: MAXED OUT\n" + string.Concat(Enumerable.Range(1, 10).Select(k => row + k + ": lit\n")), Screen);
		// A maxed row's cost is -1, and revealing it then shows neither a price nor the shop and
		// takes no money.
		Assert.Equal(-1, Bike(0).GetArmourUpgradeCost());
		int left = GameManager.money;
		Run("tap EngineUpgrade RevealHidePrice", "wait 0.3");
		Assert.DoesNotContain("EnginePrice", Screen);
		Assert.DoesNotContain("ShopMessage", Screen);
		Assert.Equal(left, GameManager.money);
	}

	[Theory]
	[InlineData(5.5f, "5S")]
	[InlineData(65, "1 : 05")]
	[InlineData(600, "10 : 00")]
	[InlineData(3725, "1 : 02 : 05")]
	[InlineData(36060, "10 : 01 : 00")]
	public void RemainingTime_Formats(float seconds, string shown)
	{
		// Under a minute whole seconds and S (5.5 shows 5S), under an hour minutes and two-digit
		// seconds (65 is 1 : 05), beyond that hours too (3725 is 1 h 2 min 5 s); both classes must
		// agree.
		Assert.Equal(shown, LockedState.FormatTimeRemaining(seconds));
		Assert.Equal(shown, PromotionDialogue.FormatTimeRemaining(seconds));
	}

	[Fact]
	public void Shop_OpensShowsPricesAndCloses()
	{
		Launch("wait 1", "tap ShopButton Click", "wait 1");
		Assert.Contains("ShopMessage: any purchase removes all ads\n", Screen);
		Assert.Contains("CashPack2Reward: $250,000\nCashPack2Price: $2.99\n", Screen);
		// An unpaid purchase is logged as failed and leaves the money and the ads as they were.
		string log = Run("tap CashPack2 OnPurchasePackPressed", "wait 1");
		Assert.Contains("cash_pack_2 failed", log);
		Assert.Equal(1000, GameManager.money);
		Assert.False(GameManager.dontShowAds);
		Run("tap Shop Close", "wait 1");
		Assert.DoesNotContain("ShopMessage", Screen);
	}

	[Fact]
	public void Purchase_PaidPaysRemovesAdsAndIsReported()
	{
		Launch("wait 1", "tap ShopButton Click", "wait 1", "tap CashPack2 OnPurchasePackPressed");
		// Once the store pays, 1,000 + 250,000 gives $251,000, and the sale is reported with its
		// price and currency.
		string log = StorePays("cash_pack_2") + Run("wait 1");
		Assert.Contains("Money: $251,000", Screen);
		Assert.True(GameManager.gameManager.HasPurchasedCashPack());
		Assert.Contains("ANALYTICS: transaction cash_pack_2 2.99 USD", log);
		Assert.Contains("ANALYTICS: InAppPurchasePerformed", log);
		Assert.Contains("Facebook: purchase 2.99 USD", log);
		// After a relaunch the ads stay removed, the shop thanks the player and the money is still
		// saved.
		Launch("wait 1", "tap ShopButton Click", "wait 1");
		Assert.True(GameManager.dontShowAds);
		Assert.Contains("ShopMessage: all ads are removed - thank you\n", Screen);
		Assert.Contains("Money: $251,000", Screen);
	}

	[Fact]
	public void SpecialOffer_ShowsWithItsCountdownAndPays()
	{
		// 155 seconds unlocks level 2; SPO1 appears only at the next launch, with about fifteen
		// minutes on both its countdowns.
		Launch("wait 155");
		Launch("wait 1");
		Assert.Contains("SPO1DialoguePrice: $4.99\n", Screen);
		Assert.Matches(@"SPO1TimeLeft: 14 : 5\d\n", Screen);
		Assert.Matches(@"SPO1IndicatorTimeLeft: 14 : 5\d\n", Screen);
		// Pressing purchase alone pays nothing; only once the store pays does SPO1 add 100,000
		// (1,000 to 101,000), max every upgrade and leave the screen.
		Run("tap SPO1Dialogue OnPurchaseButtonPressed", "wait 1");
		Assert.Equal(1000, GameManager.money);
		StorePays("spo1");
		Run("wait 1");
		Assert.DoesNotContain("SPO1", Screen);
		Assert.Contains("Money: $101,000", Screen);
		Assert.Contains("EngineCost: MAXED OUT", Screen);
		Assert.Equal(10, Bike(0).handlingUpgradeLevel);
	}

	// SPO1 from level 2; SD from level 5, not while SPO1 shows, never after a cash pack. Levels 2-5
	// unlock by their countdowns; SPO1 closed shows again once its indicator has run out.
	[Fact]
	public void SpecialOffers_ShowByLevelOneAtATimeAndNotAfterACashPack()
	{
		// The waits of 155, 310, 930 and 1850 seconds cover the countdowns of levels 2 to 5 in
		// turn; each offer appears only at a later launch.
		Launch("wait 155");
		Assert.DoesNotContain("SPO1", Screen);
		Launch("wait 1", "tap SPO1Dialogue OnCloseButtonPressed", "wait 310");
		Launch("wait 930");
		Launch("wait 1", "tap SPO1Dialogue OnCloseButtonPressed", "wait 1850");
		Assert.DoesNotContain("SD", Screen);
		Launch("wait 1");
		// SPO1's indicator has run out, so its dialogue is back and SD's dialogue waits behind it,
		// showing only its indicator.
		Assert.Contains("SPO1DialogueTitle", Screen);
		Assert.DoesNotContain("SDDialogueTitle", Screen);
		Assert.Contains("SDIndicatorTimeLeft", Screen);
		Run("tap SPO1Dialogue OnPurchaseButtonPressed");
		StorePays("spo1");
		// With SPO1 bought the next launch shows SD's dialogue; a paid cash pack then keeps SD
		// away.
		Launch("wait 1");
		Assert.Contains("SDDialogueTitle", Screen);
		Run("tap ShopButton Click", "wait 1", "tap CashPack1 OnPurchasePackPressed");
		StorePays("cash_pack_1");
		Launch("wait 1");
		Assert.DoesNotContain("SD", Screen);
	}

	// Level 10, SD done, five days played: FS waits while SPO1's dialogue shows.
	[Fact]
	public void SpecialOffers_FinalSaleNotOverSPO1()
	{
		Launch("wait 1");
		// Unlocks up to level 10 and marks SD as shown directly, then lets six days pass.
		GameManager.levelsUnlocked = 10;
		GameManager.SavePreferences();
		GameManager.gameManager.SetSDTimeStamp("has_been_shown");
		DaysPass(6);
		Launch("wait 1");
		Assert.Contains("SPO1DialogueTitle", Screen);
		Assert.DoesNotContain("FSDialogueTitle", Screen);
		Assert.Contains("FSIndicatorTimeLeft", Screen);
	}
}
