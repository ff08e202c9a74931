// The persistent objects of the first scene and "MainScene": the menu and garage.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
	// The four bikes: unique ids (those SPO1Dialogue and SDDialogue name), names, prices, upgrade costs.
	static readonly int[] bikeIds = { 0, 32183, 45234, 23497 }, bikePrices = { 0, 5000, 15000, 40000 }, bikeUpgrades = { 20000, 40000, 80000, 160000 };
	/// <summary>
	/// The four arrays share an index per bike. Index 0 is "Rookie" with id 0, price 0 and upgrades
	/// costing 20000.
	/// </summary>
	static readonly string[] bikeNames = { "Rookie", "Scrambler", "Enduro", "Racer" };
	/// <summary>
	/// Filled by Persistent and handed to the garage camera in MainScene, so Persistent must run
	/// before MainScene, as Start does it.
	/// </summary>
	public static GameObject[] bikePrefabs;

	// A button whose click the engine sends to a method of a script on another object (the
	// Button's onClick in the editor): `tap NAME Click`.
	public class MenuButton : MonoBehaviour
	{
		public MonoBehaviour target;
		public string method;
		/// <summary>
		/// Click is public and takes no arguments, so Host.Tap finds it with "tap NAME Click".
		/// </summary>
		public void Click() { Engine.Call(target, method); }
	}

	// Names the level entries LevelListManager lays out "Level1", "Level2"... (both states of
	// each), so that a tap can name the one the player touches.
	public class LevelNames : MonoBehaviour
	{
		/// <summary>
		/// Every child of this object must carry a NextLevel, or GetComponent returns null. Both
		/// states of an entry get the same name, so Host.Find picks whichever of the two is active.
		/// </summary>
		void Start()
		{
			int i = 0;
			foreach (Transform t in transform)
			{
				NextLevel n = t.GetComponent<NextLevel>();
				// The pre-increment makes the first child "Level1".
				n.lockedState.name = n.unlockedState.name = "Level" + ++i;
			}
		}
	}

	public static void Persistent()
	{
		bikePrefabs = new GameObject[4];
		// Each prefab is built inside Engine.Template by BikePrefab, using the values at the same
		// index of the four arrays.
		for (int i = 0; i < 4; i++) bikePrefabs[i] = BikePrefab(bikeIds[i], bikeNames[i], bikePrices[i], bikeUpgrades[i]);
		GameObject g = Obj("GameManager", (GameObject)null, typeof(GameManager));
		g.tag = "GameManager";
		// Kept through the load of "MainScene", whose end sends the Awake that would keep them.
		UnityEngine.Object.DontDestroyOnLoad(g);
		GameManager gm = g.GetComponent<GameManager>();
		gm.defaultMoney = 1000;
		// TEST_BIKE gets the first bike's prefab.
		gm.TEST_BIKE = bikePrefabs[0];
		// Children of GameManager, so that the ones that don't call DontDestroyOnLoad persist too.
		Obj("PreferencesManager", g, typeof(PreferencesManager));
		Obj("FacebookManager", g, typeof(FacebookManager));
		Obj("FacebookSDK", g, typeof(FacebookSDK));
		Obj("OneSignalManager", g, typeof(OneSignalManager));
		Obj("AdManager", g, typeof(AdManager)).GetComponent<AdManager>().gameId = "1234567";
		Obj("Purchaser", g, typeof(Purchaser));
		Obj("LevelManager", g, typeof(LevelManager));
	}

	public static void MainScene()
	{
		// Adds a RectTransform and T, then any extra components in the order given, and returns
		// the T.
		T Add<T>(string name, GameObject parent, params Type[] more) where T : Component
		{
			GameObject o = Obj(name, parent, typeof(RectTransform), typeof(T));
			foreach (Type t in more) o.AddComponent(t);
			return o.GetComponent<T>();
		}
		// A screen that starts hidden under a CanvasGroup; its clips show and hide it.
		T Hidden<T>(T c, string show, string hide) where T : Component
		{
			// Menu screens use a 0.25 second duration, where Level's dialogs use 0.3.
			Hide(c.gameObject, show, hide, 0.25f);
			return c;
		}
		// A dialogue its script shows and hides with SetActive, playing its clips meanwhile.
		T Dialogue<T>(T c, string show, string hide) where T : Component
		{
			// The show and hide clips are added, then the object is deactivated, so the dialogue
			// starts hidden until its script activates it.
			Clip(c.gameObject, show, 0.3f);
			Clip(c.gameObject, hide, 0.3f);
			c.gameObject.SetActive(false);
			return c;
		}

		GameObject canvas = Obj("Canvas", (GameObject)null, typeof(AudioSource), typeof(MainMenuAudioManager));
		canvas.tag = "Canvas";
		canvas.GetComponent<MainMenuAudioManager>().deniedPitch = 0.5f;
		GameObject analytics = Obj("UnityAnalytics", (GameObject)null, typeof(BikePurchasePerformed), typeof(BikeUpgradedFully),
			typeof(InAppPurchasePerformed), typeof(PurchaseTransaction), typeof(LevelComplete));
		analytics.tag = "UnityAnalytics";
		// A text button on the canvas whose Click routes to target.method.
		void Clickable(string name, MonoBehaviour target, string method, string text)
		{
			MenuButton b = Add<MenuButton>(name, canvas, typeof(Text));
			b.target = target;
			b.method = method;
			b.GetComponent<Text>().text = text;
		}

		Cash cash = Add<Cash>("MoneyPoints", canvas);
		cash.tag = "MoneyPoints";
		Label("Money", cash.gameObject);

		// The garage: four bikes side by side, the camera that moves between them.
		var bikes = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			BikeInformation info = Obj("Garage" + bikeNames[i], (GameObject)null, typeof(BikeInformation)).GetComponent<BikeInformation>();
			// The garage bikes stand 10 apart on x, at 0, 10, 20 and 30. They carry only
			// BikeInformation, with the same values the prefabs get.
			info.transform.position = new Vector3(i * 10, 0);
			info.uniqueBikeID = bikeIds[i]; info.bikeName = bikeNames[i]; info.price = bikePrices[i]; info.upgradesTotalCost = bikeUpgrades[i];
			bikes.Add(info.gameObject);
		}
		GameObject camObject = Obj("BikeCamera", (GameObject)null, typeof(Camera), typeof(BikeSelectionCamera));
		camObject.tag = "BikeCamera";
		camObject.transform.position = new Vector3(0, 1, -10);
		BikeSelectionCamera bikeCamera = camObject.GetComponent<BikeSelectionCamera>();
		bikeCamera.bikes = bikes;
		// The camera holds the garage objects and the prefabs, both in the same bike order.
		bikeCamera.bikePrefabs = bikePrefabs;

		// The shop starts hidden, shown by "Open" and hidden by "Close". Its "SHOP" button taps
		// Open.
		Shop shop = Hidden(Add<Shop>("Shop", canvas, typeof(Image)), "Open", "Close");
		shop.purchaseMessage = Label("ShopMessage", shop.gameObject);
		for (int p = 1; p <= 4; p++)
		{
			ShopItem item = Add<ShopItem>("CashPack" + p, shop.gameObject, typeof(AudioSource));
			item.packNumber = p;
			item.rewardText = Label("CashPack" + p + "Reward", item.gameObject);
			// The packs are numbered 1 to 4, and each price label starts as "LOADING".
			item.currencyNameAndPriceText = Label("CashPack" + p + "Price", item.gameObject, "LOADING");
		}
		Clickable("ShopButton", shop, "Open", "SHOP");

		BuyBike buyBike = Add<BuyBike>("BuyBikeButton", canvas);
		buyBike.buyButton = buyBike.gameObject;
		buyBike.priceText = Label("BikePrice", buyBike.gameObject);
		buyBike.bikeCamera = bikeCamera;
		buyBike.cashShop = shop;
		// The camera and the buy button refer to each other, so this assignment follows the
		// creation of both.
		bikeCamera.buyBike = buyBike;

		// The upgrade rows: each a cost, a price to tap once revealed and ten level indicators.
		UpgradeManager upgrades = Add<UpgradeManager>("Upgrades", canvas, typeof(AudioSource));
		upgrades.bikeCamera = bikeCamera;
		bikeCamera.upgradeManager = upgrades;
		GameObject rows = Obj("UpgradeRows", upgrades.gameObject, typeof(RectTransform), typeof(CanvasGroup));
		Clip(rows, "Hide", 0.25f, 0);
		Clip(rows, "Reveal", 0.25f, 1);
		// Names are built from the prefix. "Engine", for example, gives EngineUpgrade, EngineCost,
		// EnginePurchase, EnginePrice, EngineLevel and EngineIndicator1 to 10.
		UpgradeItem Row(UpgradeItem.UpgradeType type, string name)
		{
			UpgradeItem item = Add<UpgradeItem>(name + "Upgrade", rows, typeof(Animator));
			item.upgradeType = type;
			item.cashShop = shop;
			Label(name + "Cost", item.gameObject);
			PurchaseUpgrade purchase = Hidden(Add<PurchaseUpgrade>(name + "Purchase", item.gameObject), "Reveal", "Hide");
			// The row's animator comes from the Purchase clip on its purchase object.
			item.animator = Clip(purchase.gameObject, "Purchase", 0.25f, 0);
			Label(name + "Price", purchase.gameObject);
			GameObject bar = Obj(name + "Level", item.gameObject, typeof(RectTransform), typeof(HorizontalLayoutGroup));
			for (int k = 1; k <= 10; k++)
			{
				UpgradeIndicator indicator = Add<UpgradeIndicator>(name + "Indicator" + k, bar);
				// Each lit image carries a Text "lit", so Show prints e.g. "Engine3: lit" while it
				// is visible. The "Off" images have no Text and print nothing.
				indicator.on = Add<Image>(name + k, indicator.gameObject, typeof(Text));
				indicator.on.GetComponent<Text>().text = "lit";
				indicator.off = Add<Image>(name + k + "Off", indicator.gameObject);
			}
			return item;
		}
		upgrades.engineUpgrade = Row(UpgradeItem.UpgradeType.ENGINE, "Engine");
		upgrades.brakesUpgrade = Row(UpgradeItem.UpgradeType.BRAKES, "Brakes");
		upgrades.armourUpgrade = Row(UpgradeItem.UpgradeType.ARMOUR, "Armour");
		upgrades.handlingUpgrade = Row(UpgradeItem.UpgradeType.HANDLING, "Handling");

		// The level list: an entry per unlocked level and the next one, locked with its countdown.
		LevelListManager levels = Add<LevelListManager>("LevelList", canvas, typeof(AudioSource));
		levels.levelList = Obj("Levels", levels.gameObject, typeof(RectTransform), typeof(VerticalLayoutGroup), typeof(LevelNames)).transform;
		// The entry is built inside Engine.Template with a null parent, giving LevelListManager a
		// template rather than a scene object.
		levels.levelPrefab = Engine.Template(() =>
		{
			NextLevel n = Add<NextLevel>("NextLevel", null, typeof(CanvasGroup));
			Clip(n.gameObject, "Hide", 0.25f, 0);
			Clip(n.gameObject, "Show", 0.25f, 1);
			// A locked entry has an offer state and a countdown state, and the countdown state
			// holds the level number and the unlock timer.
			LockedState locked = n.lockedState = Add<LockedState>("LockedState", n.gameObject);
			locked.lockedOfferState = Obj("LockedOffer", locked.gameObject, typeof(RectTransform), typeof(CanvasGroup), typeof(LockedOfferState));
			Label("SkipTheWait", locked.lockedOfferState, "TAP TO SKIP THE WAIT");
			locked.lockedCountdownState = Obj("LockedCountdown", locked.gameObject, typeof(RectTransform), typeof(LockedTimerState));
			locked.levelNumberText = Label("LockedLevelNumber", locked.lockedCountdownState);
			locked.countDownTimer = Label("UnlocksIn", locked.lockedCountdownState);
			UnlockedState unlocked = n.unlockedState = Add<UnlockedState>("UnlockedState", n.gameObject);
			unlocked.levelNumberText = Label("LevelNumber", unlocked.gameObject);
			unlocked.highScoreText = Label("LevelStatus", unlocked.gameObject);
			unlocked.playsIndicator = Obj("PlaysIndicator", unlocked.gameObject, typeof(RectTransform));
			unlocked.attemptsText = Label("Plays", unlocked.playsIndicator);
			return n;
		});

		// A promotion is a Dialogue with "Fly Down" and "Fly Up" clips, a title label and a price
		// label, and it starts inactive.
		T Promotion<T>(string name, string title) where T : PromotionDialogue
		{
			T d = Dialogue(Add<T>(name, canvas), "Fly Down", "Fly Up");
			Label(name + "Title", d.gameObject, title);
			d.priceText = Label(name + "Price", d.gameObject);
			return d;
		}
		RemoveTimersDialogue removeTimers = Promotion<RemoveTimersDialogue>("RemoveTimersDialogue", "REMOVE ALL TIMERS AND ADS + $50,000");
		// The remove-timers dialogue also has a time label and a cross-out image, and the level
		// list holds the dialogue.
		removeTimers.timeRemainig = Label("RemoveTimersUnlocksIn", removeTimers.gameObject);
		removeTimers.crossOut = Obj("RemoveTimersCrossOut", removeTimers.gameObject, typeof(RectTransform), typeof(Image));
		levels.removeTimersDialogue = removeTimers;

		// Special offers and the indicators that count them down.
		SPOManager spo = Add<SPOManager>("SPOManager", canvas, typeof(AudioSource));
		SPO1Dialogue spo1 = spo.spo1Dialogue = Promotion<SPO1Dialogue>("SPO1Dialogue", "SPECIAL OFFER: $100,000 + ROOKIE FULLY UPGRADED");
		spo1.timeRemainig = Label("SPO1TimeLeft", spo1.gameObject);
		// Beyond the shared parts, the SPO1 and SD dialogues get the upgrade manager, and SD also
		// gets the buy button.
		spo1.upgradeManager = upgrades;
		SDDialogue sd = spo.sdDialogue = Promotion<SDDialogue>("SDDialogue", "SUPER DEAL: UNLOCK ALL BIKES");
		sd.timeRemainig = Label("SDTimeLeft", sd.gameObject);
		sd.buyBike = buyBike;
		sd.upgradeManager = upgrades;
		FSDialogue fs = spo.fsDialogue = Promotion<FSDialogue>("FSDialogue", "FINAL SALE: $1,000,000");
		fs.timeRemainig = Label("FSTimeLeft", fs.gameObject);
		SPOIndicator Indicator(string name)
		{
			SPOIndicator indicator = Add<SPOIndicator>(name, canvas);
			indicator.timeRemaining = Label(name + "TimeLeft", indicator.gameObject);
			// The three indicators start inactive and sit directly on the canvas.
			indicator.gameObject.SetActive(false);
			return indicator;
		}
		spo.spo1Indicator = Indicator("SPO1Indicator");
		spo.sdIndicator = Indicator("SDIndicator");
		spo.fsIndicator = Indicator("FSIndicator");

		// Daily reward: five days, each in one of three states; the claimable one takes the tap.
		DailyRewardDialogue daily = Dialogue(Add<DailyRewardDialogue>("DailyRewardDialogue", canvas, typeof(AudioSource)), "Show", "Hide");
		Label("DailyRewardTitle", daily.gameObject, "DAILY REWARD");
		DayItem Day(int day, int reward)
		{
			DayItem item = Add<DayItem>("Day" + day, daily.gameObject);
			item.reward = reward;
			// All three states of a day get labels with the same names, "DayNTitle" and
			// "DayNReward", so Host.Find returns whichever of them is active.
			DayItemState State(string name)
			{
				DayItemState s = Add<DayItemState>(name, item.gameObject);
				s.dayText = Label("Day" + day + "Title", s.gameObject);
				s.rewardText = Label("Day" + day + "Reward", s.gameObject);
				return s;
			}
			item.unavailbaleState = State("Day" + day + "Unavailable");
			item.claimState = State("ClaimDay" + day);
			// Only the claim state takes a tap, e.g. "tap ClaimDay3 Click", which calls
			// OnButtonPressed on its DayItem.
			MenuButton claim = item.claimState.gameObject.AddComponent<MenuButton>();
			claim.target = item;
			claim.method = "OnButtonPressed";
			item.isClaimedState = State("Day" + day + "Claimed");
			return item;
		}
		// Rewards rise over the five days, from 500 up to 5000.
		daily.day1 = Day(1, 500); daily.day2 = Day(2, 1000); daily.day3 = Day(3, 2000); daily.day4 = Day(4, 3500); daily.day5 = Day(5, 5000);

		// Quests: a button in the garage and the dialogue with a quest per trick count.
		QuestsDialogue quests = Hidden(Add<QuestsDialogue>("QuestsDialogue", canvas), "Show", "Hide");
		Label("QuestsTitle", quests.gameObject, "QUESTS");
		GameObject questList = Obj("QuestList", quests.gameObject, typeof(RectTransform), typeof(AudioSource));
		void Quest(QuestItem.QuestType type, string name, string task, int goal1, int goal2, int goal3)
		{
			QuestItem q = Add<QuestItem>(name + "Quest", questList);
			q.questType = type;
			q.taskName = task;
			// Rewards are the same for every quest, 1000, 5000 and 20000; only the three goals
			// vary per call.
			q.part1 = new QuestItem.QuestPart { goal = goal1, reward = 1000 };
			q.part2 = new QuestItem.QuestPart { goal = goal2, reward = 5000 };
			q.part3 = new QuestItem.QuestPart { goal = goal3, reward = 20000 };
			q.taskText = Label(name + "Task", q.gameObject);
			QuestButton b = Add<QuestButton>(name + "QuestButton", q.gameObject, typeof(Button));
			b.titleText = Label(name + "RewardTitle", b.gameObject);
			b.rewardText = Label(name + "Reward", b.gameObject);
			b.completedState = Label(name + "Claim", b.gameObject, "CLAIM").gameObject;
			QuestStars stars = Add<QuestStars>(name + "Stars", q.gameObject);
			// The two sprites are made with just a name and shared by the three star images.
			stars.starComplete = new Sprite { name = "StarComplete" };
			stars.starIncomplete = new Sprite { name = "StarIncomplete" };
			stars.star1 = Add<Image>(name + "Star1", stars.gameObject);
			stars.star2 = Add<Image>(name + "Star2", stars.gameObject);
			stars.star3 = Add<Image>(name + "Star3", stars.gameObject);
			QuestProgress progress = Add<QuestProgress>(name + "Progress", q.gameObject);
			((RectTransform)progress.transform).rect = new Rect(0, 0, 300, 20);
			progress.progressBar = Add<Image>(name + "ProgressBar", progress.gameObject);
			progress.progressText = Label(name + "Count", progress.gameObject);
		}
		Quest(QuestItem.QuestType.FRONT_FLIP, "FrontFlip", "DO {} FRONT FLIPS", 1, 10, 50);
		Quest(QuestItem.QuestType.BACK_FLIP, "BackFlip", "DO {} BACK FLIPS", 1, 10, 50);
		Quest(QuestItem.QuestType.PERFECT_LANDING, "PerfectLanding", "LAND PERFECTLY {} TIMES", 1, 10, 50);
		// The trick quests count 1, 10 and 50, except wheelie and stoppie, which count seconds.
		Quest(QuestItem.QuestType.WHEELIE, "Wheelie", "WHEELIE FOR {} SECONDS", 3, 30, 120);
		Quest(QuestItem.QuestType.STOPPIE, "Stoppie", "STOPPIE FOR {} SECONDS", 2, 20, 60);
		Quest(QuestItem.QuestType.CRASH, "Crash", "CRASH {} TIMES", 1, 10, 50);
		QuestLevelItem questButton = Add<QuestLevelItem>("QuestsButton", canvas);
		questButton.questDialogue = quests;
		// The quests button has two labels, a normal one and one for a reward that is ready.
		questButton.normalState = Label("Quests", questButton.gameObject, "QUESTS").gameObject;
		questButton.completedState = Label("QuestsReward", questButton.gameObject, "QUESTS: REWARD READY").gameObject;

		// Settings, and the rate prompt it reveals.
		Settings settings = Hidden(Add<Settings>("Settings", canvas), "Opened=true", "Opened=false");
		settings.rateAfterLevel = 2;
		settings.closeTouchArea = Add<Image>("SettingsCloseArea", settings.gameObject);
		void Toggle(SettingsToggle.SettingsToggleType type, string name, AudioMixer mixer)
		{
			SettingsToggle toggle = Add<SettingsToggle>(name + "Toggle", settings.gameObject, typeof(Text));
			toggle.toggleType = type;
			toggle.enabledText = name.ToUpper() + ": ON";
			toggle.disabledText = name.ToUpper() + ": OFF";
			toggle.enabledColor = new Color(1, 1, 1);
			toggle.disabledColor = new Color(0.5f, 0.5f, 0.5f);
			toggle.mixer = mixer;
		}
		// Sound and music each get a named mixer; the notifications toggle gets none.
		Toggle(SettingsToggle.SettingsToggleType.SOUND, "Sound", new AudioMixer { name = "SoundMixer" });
		Toggle(SettingsToggle.SettingsToggleType.MUSIC, "Music", new AudioMixer { name = "MusicMixer" });
		Toggle(SettingsToggle.SettingsToggleType.NOTIFICATIONS, "Notifications", null);
		Clickable("SettingsButton", settings, "OpenSettings", "SETTINGS");
		Rate rate = Add<Rate>("Rate", canvas);
		rate.settings = settings;
		Label("RateMessage", rate.gameObject, "ENJOYING THE RIDE? RATE THE GAME!");
		// The rate prompt starts inactive, and settings holds a reference to it.
		rate.gameObject.SetActive(false);
		settings.rateScreen = rate;

		Add<MainMenuScreen>("MainMenuScreen", canvas).dailyRewardDialogue = daily;
		Label("FacebookLogin", canvas, "LOG IN WITH FACEBOOK").gameObject.AddComponent<FacebookLoginButton>();
		// The interstitial starts hidden and is shown and hidden by its "Show" and "Hide" clips.
		Label("InterstitialMessage", Hidden(Add<InterstitialAdController>("InterstitialAd", canvas), "Show", "Hide").gameObject, "ADVERTISEMENT");
		Add<DebugInfo>("DebugInfo", canvas, typeof(Text));

		// The fader over the menu: Reveal on entering, Hide before a level ("Hidden" at its end loads it).
		GameObject fader = Obj("MenuFader", canvas, typeof(RectTransform), typeof(MenuFadeInOut));
		fader.tag = "MenuFader";
		Clip(fader, "Reveal", 0.5f);
		// The "Hidden" argument is added only to the Hide clip.
		Clip(fader, "Hide", 0.5f, float.NaN, "Hidden");
	}
}
