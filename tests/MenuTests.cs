// The garage's menus and the rules of quests and the remove-timers purchase.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the garage's menus end to end through Play: each test feeds host commands, then checks
/// the printed output, the screen text and GameManager's fields. Launch restarts the game on the
/// same save file after saving PlayerPrefs, so a second Launch checks what persisted, while Run
/// continues the current session. Crash builds the command list for one level 1 play that ends in a
/// crash and returns to the garage. The remove-timers purchase only completes when StorePays hands
/// the product to Purchaser after the purchase tap.
/// </summary>
public class MenuTests : Play
{
	// Level 1 played to a crash (after the given commands), then back in the garage.
	static string[] Crash(params string[] during)
	{
		// The extra commands run after the goal screen is dismissed and before the rider breaks,
		// so they happen during the ride; the game-over exit then brings the player back to the
		// garage.
		return new[] { "tap Level1 OnButtonPress", "wait 2", "tap GoalScreen OnClickListener", "wait 4" }
			.Concat(during).Concat(new[] { "break RiderBody", "wait 4", "tap GameOverExit Click", "wait 2" }).ToArray();
	}
	/// <summary>
	/// Appending a newline makes the match end at a line break, so "CrashCount: 1 / 1" does not
	/// also match "CrashCount: 1 / 10".
	/// </summary>
	static bool Shows(string lines) { return Screen.Contains(lines + "\n"); }
	/// <summary>
	/// Tapping the still-locked level 2 opens the remove-timers dialogue instead of starting the
	/// level.
	/// </summary>
	static readonly string[] openTimers = { "wait 1", "tap Level2 OnButtonPress", "wait 1" };

	[Fact]
	public void LockedLevelOpensRemoveTimersWithItsCountdown()
	{
		Launch(openTimers);
		Assert.True(Shows("RemoveTimersDialogueTitle: REMOVE ALL TIMERS AND ADS + $50,000\nRemoveTimersDialoguePrice: $1.99"), Screen);
		// The pattern pins only the minutes and the tens of seconds; after 10 seconds the tens
		// digit must drop from 2 to 1.
		Assert.Matches(@"RemoveTimersUnlocksIn: 2:2\d\n", Screen);
		Run("wait 10");
		Assert.Matches(@"RemoveTimersUnlocksIn: 2:1\d\n", Screen);
		Run("tap RemoveTimersDialogue OnCloseButtonPressed", "wait 1");
		Assert.False(Shows("RemoveTimersDialogueTitle: REMOVE ALL TIMERS AND ADS + $50,000"));
		Assert.True(Shows("LockedLevelNumber: 2"));
	}

	[Fact]
	public void RemoveTimersPaidRemovesTimersUnlocksLevelAndPays()
	{
		// The purchase tap alone does not pay; StorePays then completes the product as the store
		// would.
		Launch(openTimers.Append("tap RemoveTimersDialogue OnPurchaseButtonPressed").ToArray());
		StorePays("remove_timers");
		Run("wait 2");
		// The starting $1,000 plus the $50,000 bonus gives 51,000.
		Assert.Equal(51000, GameManager.money);
		Assert.Equal(2, GameManager.levelsUnlocked);
		Assert.True(GameManager.dontShowAds);
		Assert.True(Shows("Money: $51,000"), Screen);
		Assert.True(Shows("LevelNumber: 2"));
		Assert.DoesNotContain("RemoveTimersDialogueTitle", Screen);
		// The relaunch proves that the removed timers and the no-ads flag were saved: level 3
		// shows unlocked with no countdown.
		Launch("wait 1");
		Assert.True(Shows("LevelNumber: 3\nLevelStatus: UNLOCKED!"), Screen);
		Assert.DoesNotContain("UnlocksIn", Screen);
		Assert.True(GameManager.dontShowAds);
	}

	[Fact]
	public void RemoveTimersUnpaidChangesNothing()
	{
		Launch(openTimers);
		// Without StorePays the purchase fails, and Run returns what was printed meanwhile.
		string said = Run("tap RemoveTimersDialogue OnPurchaseButtonPressed", "wait 1");
		Assert.Contains("Purchase failed!", said);
		Assert.Equal(1000, GameManager.money);
		Assert.Equal(1, GameManager.levelsUnlocked);
		Assert.False(GameManager.dontShowAds);
		Assert.True(Shows("LockedLevelNumber: 2"));
		Assert.True(Shows("RemoveTimersDialogueTitle: REMOVE ALL TIMERS AND ADS + $50,000"));
		// After a relaunch, level 2 is still locked and ads remain on, so a failed purchase saved
		// nothing.
		Launch("wait 1");
		Assert.True(Shows("LockedLevelNumber: 2"), Screen);
		Assert.False(GameManager.dontShowAds);
	}

	[Fact]
	public void CrashCountsTowardItsQuestAndClaimPays()
	{
		// The crash reaches the crash quest's first goal, so the garage shows that a reward is
		// ready before the quests dialogue is opened.
		Launch(Crash().Prepend("wait 1").ToArray());
		Assert.True(Shows("QuestsReward: QUESTS: REWARD READY"), Screen);
		Assert.False(Shows("Quests: QUESTS"));
		Run("tap QuestsButton OnButtonPressed", "wait 1");
		Assert.True(Shows("CrashTask: CRASH 1 TIMES\nCrashRewardTitle: REWARD:\nCrashReward: $1,000\nCrashClaim: CLAIM"), Screen);
		Assert.True(Shows("CrashCount: 1 / 1"));
		// Claiming pays $1,000 and moves the quest to its next part; the count carries over, so it
		// now reads 1 / 10.
		Run("tap CrashQuestButton OnButtonPressed", "wait 2");
		Assert.Equal(2000, GameManager.money);
		Assert.True(Shows("CrashTask: CRASH 10 TIMES"), Screen);
		Assert.True(Shows("CrashCount: 1 / 10"));
		Run("tap QuestsDialogue OnHidePressed", "wait 1");
		Assert.True(Shows("Money: $2,000"), Screen);
		Assert.True(Shows("Quests: QUESTS"));
		Assert.DoesNotContain("CrashTask", Screen);
	}

	static string Stars(string quest)
	{
		// Each of the quest's three star images counts as done only while its sprite is named
		// StarComplete, giving a string such as "*--".
		return string.Concat(Enumerable.Range(1, 3).Select(i => Host.Find(quest + "Star" + i).GetComponent<Image>().sprite.name == "StarComplete" ? "*" : "-"));
	}

	[Fact]
	public void QuestPartsClaimInTurnEarnStarsAndFinish()
	{
		Launch("wait 1");
		// The counts are set on the running game; the next Launch saves PlayerPrefs before
		// restarting, so they reach the reloaded quests.
		GameManager.gameManager.IncrementCurrentQuestCount("WHEELIE", 2.5f);
		GameManager.gameManager.IncrementCurrentQuestCount("FRONT_FLIP", 50);
		Launch("wait 1", "tap QuestsButton OnButtonPressed", "wait 1");
		// Below the goal: no claim; the count is the floor of the trick seconds.
		Assert.True(Shows("WheelieCount: 2 / 3"), Screen);
		Assert.False(Shows("WheelieClaim: CLAIM"));
		// Run returns the host's note when the button does not accept the tap.
		Assert.Contains("(WheelieQuestButton takes no taps)", Run("tap WheelieQuestButton OnButtonPressed"));
		// Past every goal, nothing claimed: part 1 first, no star until claimed.
		Assert.True(Shows("FrontFlipTask: DO 1 FRONT FLIPS\nFrontFlipRewardTitle: REWARD:\nFrontFlipReward: $1,000\nFrontFlipClaim: CLAIM"), Screen);
		Assert.Equal("---", Stars("FrontFlip"));
		Run("tap FrontFlipQuestButton OnButtonPressed", "wait 1");
		Assert.True(Shows("FrontFlipTask: DO 10 FRONT FLIPS\nFrontFlipRewardTitle: REWARD:\nFrontFlipReward: $5,000\nFrontFlipClaim: CLAIM"), Screen);
		Assert.Equal("*--", Stars("FrontFlip"));
		Run("tap FrontFlipQuestButton OnButtonPressed", "wait 1");
		Assert.True(Shows("FrontFlipTask: DO 50 FRONT FLIPS\nFrontFlipRewardTitle: REWARD:\nFrontFlipReward: $20,000\nFrontFlipClaim: CLAIM"), Screen);
		Assert.Equal("**-", Stars("FrontFlip"));
		Run("tap FrontFlipQuestButton OnButtonPressed", "wait 1");
		Assert.True(Shows("FrontFlipRewardTitle: QUEST:\nFrontFlipReward: FINISHED"), Screen);
		Assert.True(Shows("FrontFlipCount: 50 / 50"));
		Assert.Equal("***", Stars("FrontFlip"));
		// $1,000 to start plus the rewards of $1,000, $5,000 and $20,000 gives 27,000.
		Assert.Equal(27000, GameManager.money);
		Assert.Contains("(FrontFlipQuestButton takes no taps)", Run("tap FrontFlipQuestButton OnButtonPressed"));
		// Claims are saved; more seconds reach the wheelie goal.
		GameManager.gameManager.IncrementCurrentQuestCount("WHEELIE", 0.6f);
		Launch("wait 1", "tap QuestsButton OnButtonPressed", "wait 1");
		Assert.True(Shows("FrontFlipReward: FINISHED"), Screen);
		Assert.Equal("***", Stars("FrontFlip"));
		Assert.True(Shows("WheelieCount: 3 / 3"));
		Assert.True(Shows("WheelieClaim: CLAIM"));
	}

	[Fact]
	public void SettingsToggleSaveAddCashResetAndClose()
	{
		Launch("wait 1", "tap SettingsButton Click", "wait 1");
		Assert.True(Shows("SoundToggle: SOUND: ON\nMusicToggle: MUSIC: ON\nNotificationsToggle: NOTIFICATIONS: ON"), Screen);
		// AddCash raises $1,000 to $2,000, and turning sound off drops the mixer's volMaster to
		// -80.
		string said = Run("tap Settings AddCash 1000", "tap Settings LaunchWebsite http://example.com", "tap SoundToggle Toggle", "wait 2");
		Assert.Contains("OPEN URL: http://example.com", said);
		Assert.True(Shows("SoundToggle: SOUND: OFF"), Screen);
		Assert.Equal(-80, Host.Find("SoundToggle").GetComponent<SettingsToggle>().mixer.values["volMaster"]);
		Assert.True(Shows("Money: $2,000"));
		Run("tap Settings CloseSettings", "wait 1");
		Assert.DoesNotContain("SoundToggle", Screen);
		// After the relaunch, sound is still off and the money is still $2,000, so both were
		// saved.
		Launch("wait 1", "tap SettingsButton Click", "wait 1");
		Assert.True(Shows("SoundToggle: SOUND: OFF\nMusicToggle: MUSIC: ON"), Screen);
		Assert.True(Shows("Money: $2,000"));
		// Resetting the settings returns money to $1,000 and turns sound back on.
		Run("tap Settings ResetSettings", "wait 2");
		Assert.True(Shows("Money: $1,000"), Screen);
		Assert.True(GameManager.soundPlaying);
	}

	[Fact]
	public void RatePromptAfterALevelUntilRated()
	{
		// Level 2 unlocks at its countdown's end (150 s), reaching rateAfterLevel.
		Launch("wait 152");
		Assert.Equal(2, GameManager.levelsUnlocked);
		// Merely reaching the level does not prompt a rating; the prompt waits until the player
		// comes back from a level.
		Launch("wait 1");
		Assert.DoesNotContain("RateMessage", Screen);
		Run(Crash());
		Assert.True(Shows("RateMessage: ENJOYING THE RIDE? RATE THE GAME!"), Screen);
		Assert.Contains("OPEN URL: market://", Run("tap Rate OnRatePressed"));
		Assert.DoesNotContain("RateMessage", Screen);
		// Once rated, the prompt stays away even after a relaunch and another crash.
		Launch(Crash().Prepend("wait 1").ToArray());
		Assert.DoesNotContain("RateMessage", Screen);
	}

	[Fact]
	public void NotificationsStartToggleAndScheduleATest()
	{
		string said = Launch("wait 1", "tap MainMenuScreen OnNotificationTest");
		// The same status object is read again after the toggle, and its subscribed flag changes
		// in place.
		var status = OneSignal.GetPermissionSubscriptionState().subscriptionStatus;
		Assert.True(status.subscribed);
		Assert.Contains("OneSignal: init", said);
		Assert.Matches("OneSignal: scheduled .* to " + status.userId + ": Can you beat this new level\\?", said);
		Run("tap SettingsButton Click", "wait 1", "tap NotificationsToggle Toggle");
		Assert.False(status.subscribed);
		Assert.True(Shows("NotificationsToggle: NOTIFICATIONS: OFF"), Screen);
		// The unsubscribed state survives a relaunch, and toggling again subscribes once more.
		Launch("wait 1");
		Assert.False(OneSignal.GetPermissionSubscriptionState().subscriptionStatus.subscribed);
		Run("tap SettingsButton Click", "wait 1", "tap NotificationsToggle Toggle");
		Assert.True(OneSignal.GetPermissionSubscriptionState().subscriptionStatus.subscribed);
	}

	[Fact]
	public void FacebookInitialisesLogsInAndLogsEvents()
	{
		Launch("wait 1");
		Assert.True(FacebookManager.instance.IsInitialized());
		Assert.Contains(" with public_profile, email, user_friends\n", Run("tap FacebookLogin OnLoginPressed"));
		Assert.DoesNotContain("FacebookLogin", Screen);
		// After login the button is gone, so the host reports no active object to tap.
		Assert.Contains("no active object named FacebookLogin", Run("tap FacebookLogin OnLoginPressed"));
		Run(Crash());
		Assert.DoesNotContain("FacebookLogin", Screen);
		Run("tap Level2 OnButtonPress", "wait 1", "tap RemoveTimersDialogue OnPurchaseButtonPressed");
		// The purchase event carries the level reached and the product name; the days-passed value
		// is left unchecked.
		Assert.Contains("Facebook: purchase 1.99 USD {[level_reached, 2], [product_name, remove_timers], [days_passed, ", StorePays("remove_timers"));
	}

	[Fact]
	public void InterstitialShowsBackFromALevel()
	{
		// No advert plays on launch; one plays only on the way back from a level.
		Assert.DoesNotContain("Ads: showing", Launch("wait 1"));
		string said = Run(Crash());
		Assert.Contains("Ads: showing video", said);
	}

	[Fact]
	public void DebugInfoShowsTotalEarnedAndAverageIncome()
	{
		Launch(Crash("place Bike 5 3 0", "wait 2", "place Bike 8 1 0", "wait 1").Prepend("tap ClaimDay1 Click").Prepend("wait 1").ToArray());
		// The expected total is $500 more than the average for the single play, with the day 1
		// claim made before the level.
		Assert.True(Shows("DebugInfo: Total Earned: $790\nAverage Income/Play for 1 unlocked levels played 1 times total: $290"), Screen);
	}
}
