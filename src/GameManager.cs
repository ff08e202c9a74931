/*
 * Holds the game's progress and session state in static fields and keeps it in step with
 * SecurePlayerPrefs. The first instance to wake survives scene loads and loads money, unlocked
 * levels and settings, while any later copy destroys its own object. Per-level and per-bike
 * records are rebuilt from keys formed by appending the level or bike number to a prefix constant,
 * and are written back by matching save methods that then call Save. Static scene helpers track
 * the selected level and load scenes named by its number. The offer flags use plain PlayerPrefs as
 * strings; the other stored values go through SecurePlayerPrefs.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Snapshot of one level's stored stats built by GetLevelData; changes persist only when passed
	/// to SaveLevelData.
	/// </summary>
	public class LevelData {
		public int levelIndex;
		public bool isComplete;
		public int score;
		public int totalMoney;
		public int plays;
		/// <summary>
		/// Date text read by GetSecondsRemaining; an empty value means no stamp has been saved.
		/// </summary>
		public string timeStamp;
		public readonly string unlockedTimeStamp = "level_unlocked";

		/// <summary>
		/// Every result is added to totalMoney, record or not, and true is returned only on a
		/// strict improvement; e.g. score 300 then 250 keeps 300, adds 250 to totalMoney and
		/// returns false.
		/// </summary>
		public bool UpdateHighScore(int newScore){
			totalMoney += newScore;
			if (newScore > score) {
				score = newScore;
				return true;
			}
			return false;
		}

		/// <summary>
		/// timeStamp must not be null here, since Equals is called on it.
		/// </summary>
		public bool IsLevelTimeStampUnlocked(){
			return timeStamp.Equals(unlockedTimeStamp);
		}

		/// <summary>
		/// An empty stamp is treated as starting now and set on this object only, so the first call
		/// returns about the full limit until the stamp is saved.
		/// </summary>
		public float GetSecondsRemaining(float secondsTimeLimit){
			print("LEVEL DATA: Retrieving time stamp: " + timeStamp);
			if (string.IsNullOrEmpty (timeStamp)) {
				timeStamp = DateTime.Now.ToString ();
			}
			DateTime time = DateTime.Parse(timeStamp);
			TimeSpan timeSpan = DateTime.Now.Subtract (time);
			// Abs counts a stamp in the future as elapsed time too; the result goes negative once
			// the limit is passed, e.g. a 3600 s limit after 4000 s gives -400.
			float secondsPassed = Mathf.Abs((float) timeSpan.TotalSeconds);
			float secondsRemaining = secondsTimeLimit - secondsPassed;
			return secondsRemaining;
		}
	}

	/// <summary>
	/// Per-bike save record plus upgrade pricing; the four weight factors sum to 32, which the
	/// constructor stores in totalWeight.
	/// </summary>
	public class BikeData {
		private float totalWeight;
		private float PRICE_FACTOR = 5.5f;
		private float engineWeightFactor = 9;
		private float brakesWeightFactor = 5;
		private float armourWeightFactor = 11;
		private float handlingWeightFactor = 7;

		public int uniqueID;
		public int price;
		public int upgradesTotalCost;
		public bool isUnlocked;
		public int engineUpgradeLevel;
		public int brakesUpgradeLevel;
		public int armourUpgradeLevel;
		public int handlingUpgradeLevel;

		public BikeData(){
			totalWeight = engineWeightFactor + brakesWeightFactor + armourWeightFactor + handlingWeightFactor;
		}
			
		public int GetEngineUpgradeCost(){
			return GetUpgradeCost (engineWeightFactor, engineUpgradeLevel);
		}
		public int GetBrakesUpgradeCost(){
			return GetUpgradeCost (brakesWeightFactor, brakesUpgradeLevel);
		}
		public int GetArmourUpgradeCost(){
			return GetUpgradeCost (armourWeightFactor, armourUpgradeLevel);
		}
		public int GetHandlingUpgradeCost(){
			return GetUpgradeCost (handlingWeightFactor, handlingUpgradeLevel);
		}
		/// <summary>
		/// upgradesTotalCost is not loaded from storage, so callers set it before pricing; left at
		/// 0 every cost is 0. E.g. 3200 for engine at level 0: 3200/5.5*9/32 is about 163.6, times
		/// 1/10 is 16.4, rounded to 15; at level 9 it is 165.
		/// </summary>
		private int GetUpgradeCost(float upgradeWeightFactor, int upgradeLevel){
			// Prices the next level, so a stored level of 10 or more returns -1.
			upgradeLevel += 1;
			if (upgradeLevel > 10) {
				return -1;
			}
			float factorRatio = upgradeWeightFactor / totalWeight;
			float weightedPrice = upgradesTotalCost / PRICE_FACTOR * factorRatio;
			float upgradePrice = weightedPrice * upgradeLevel / 10;
			// Rounds to the nearest multiple of 5; Mathf.Round sends halves to the even number, so
			// 12.5 becomes 10.
			int rounded = 5 * (int) Mathf.Round (upgradePrice / 5);
			return Mathf.RoundToInt (rounded);
		}
	}

	/// <summary>
	/// Settings mirrored to storage by SavePreferences and read back by GetPreferences.
	/// </summary>
	public static bool soundPlaying = false;
	public static bool musicPlaying = false;
	public static bool notificationsEnabled = false;
	public static bool isGameRated = false;

	/// <summary>
	/// Set by the first Awake and used to detect duplicates; gameManager points at the same
	/// component for static callers.
	/// </summary>
	public static GameObject instance;
	public static GameManager gameManager;

	/// <summary>
	/// -1 means no level is chosen; otherwise it is the level number used as the scene name.
	/// </summary>
	public static int selectedLevelIndex = -1;
	public static bool isJustLoaded = true;

	public static int selectedBikeIndex;
	public static GameObject selectedBikeGameObject;

	/// <summary>
	/// Highest playable level number; GetPreferences loads it with a default of 1.
	/// </summary>
	public static int levelsUnlocked = 0;
	public static int money;
	/// <summary>
	/// In this class only AddMoney raises it and SubtractMoney leaves it alone, so it keeps
	/// lifetime earnings.
	/// </summary>
	public static int moneyTotal;
	public static bool dontShowAds = false;

	public static bool isGameRestarted = false;
	/// <summary>
	/// Read only when resetSavedData is set, clamped into 1 to LevelManager.levelsCreated as the
	/// fresh unlock count.
	/// </summary>
	public int unlockedLevels = 1;
	/// <summary>
	/// Spendable money used when no saved value exists.
	/// </summary>
	public int defaultMoney;

	/// <summary>
	/// Inspector switch that wipes all stored data during the first Awake.
	/// </summary>
	public bool resetSavedData;
	public bool TEST_REMOVE_ADS = false;
	public GameObject TEST_BIKE;

	/// <summary>
	/// Copied from LevelManager.levelsCreated in Awake; it caps level unlocking at victory and
	/// next-level loading.
	/// </summary>
	public static int PLAY_SCENES_CREATED=0;

	/// <summary>
	/// Storage key names; per-level and per-bike keys append the number to these, so changing one
	/// leaves saved values under the old key unread.
	/// </summary>
	private static readonly string
		PREFERENCE_MONEY = "dfspajlfd",
		DEBUG_PREFERENCE_MONEY_TOTAL = "dsfoijflanda",
		PREFERENCE_DONT_SHOW_ADS = "fdsdsaiq",
		PREFERENCE_LEVELS_UNLOCKED = "wqeipodislka",
		FIRST_LAUNCH_TIME_STAMP="das;lkds0k1op2edlskajflsdf",
		PREFERENCE_SELECTED_SOUND_PLAYING="eadajslkda",
		PREFERENCE_SELECTED_MUSIC_PLAYING="fsdfjlkadalkm",
		PREFERENCE_SELECTED_NOTIFICATIONS_ENABLED = "dask;lsf0-k12edaskdalfds",
		PREFERENCE_GAME_RATED = "okfdslknfadqq",

		PREFERENCE_BIKE_UNLOCKED="fsdjlfksdfa",
		PREFERENCE_BIKE_ENGINE_UPGRADE="gslkjflkamfa",
		PREFERENCE_BIKE_BRAKES_UPGRADE="gsljfklajflakjdsad",
		PREFERENCE_BIKE_ARMOUR_UPGRADE="daslkjflakjlka",
		PREFERENCE_BIKE_HANDLING_UPGRADE="fajnfkjsdnfa",

		PREFERENCE_LEVEL_COMPLETE = "dsakljfkmad",
		PREFERENCE_LEVEL_SCORE = "dasjdkalmsdma",
		PREFERENCE_LEVEL_PLAYS = "sdadopkopqwkmdngds",
		PREFERENCE_LEVEL_AD_WATCHED = "damxkanfla",
		DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL = "vsiojlkqsa",
		PREFERENCES_LEVEL_TIME_STAMP = "dalksjf081jielkafdsf",

		SPO1_TIME_STAMP="ds;akfjdsfu0s9i1okemfdsmfsdfdsf",
		SPO1_HAS_SEEN="ds;fodig9ifdiok1pda;lkdkgofk",
		SD_TIME_STAMP="ds;dfsokfpodkspda;lk129eif[fks;la'd",
		SD_HAS_SEEN="ds;dsakfjlsfug90fdgj;lkdkgofk",
		FS_TIME_STAMP="ds;dfsokfpodkspda;lk129eif[da;slkgfdi010pdas;la'd",
		FS_HAS_SEEN="ds;dsakfjlsfug90fdgj;das;lkgf9d0j1edas",
		DONT_SHOW_TIMERS="dsaljfds9ifo2jrflksjgiougho2jdlkasdsdgfsfsd",

		HAS_PURCHASED_CASH_PACKS="sakd;lsafks-i012ke;kdsffds",
		HAS_PURCHASED_SPECIAL_OFFERS="daslkjfpdsoko1emdlkajsjiosflsdf",

		DAILY_REWARD_CLAIMED_TIME_STAMP="sakd;dsada9if0-diok1kdasdasdfd-i012ke;kdsffds",
		DAILY_REWARD_CLAIMED_DAYS="sakdfdipo12ekdsa;ddiok1kdasdasdfd-i012ke;kdsffds";
		

	private void Awake(){
		if (instance != null) {
			Destroy (this.gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			instance = gameObject;
			gameManager = this;
			PLAY_SCENES_CREATED = LevelManager.levelsCreated;

			// Initialized before the reset and the load below touch stored data.
			SecurePlayerPrefs.Init();

			if (resetSavedData) {
				print ("PLAYER PREFERENCES: RESET");
				SecurePlayerPrefs.DeleteAll ();
				// Re-seeds the unlock count after the wipe, e.g. unlockedLevels 5 with 3 levels
				// created stores 3, which GetPreferences then reads.
				SecurePlayerPrefs.SetInt (PREFERENCE_LEVELS_UNLOCKED, Mathf.Clamp(unlockedLevels, 1, LevelManager.levelsCreated));

			}

			GetPreferences ();

			// Applied after GetPreferences so the loaded flag does not overwrite it.
			if(TEST_REMOVE_ADS){
				dontShowAds = true;
			}

			// Written only when no stamp exists, so it keeps the first launch; a reset wipes it
			// and a new one is written.
			if(string.IsNullOrEmpty(GetFirstLaunchTimeStamp())){
				SetFirstLaunchTimeStamp();
			}

		}

	}

	/// <summary>
	/// Wipes storage and reloads defaults; unlike the Awake reset it does not re-seed the unlock
	/// count, so levelsUnlocked falls back to 1.
	/// </summary>
	public void ResetSavedSettings(){
		SecurePlayerPrefs.DeleteAll ();
		GetPreferences ();
	}

	// Use this for initialization
	void Start () {
		// Part of fixing the 2d physics BounceThreshold bug
		// http://forum.unity3d.com/threads/fixed-update-time-step-unstable-fps-independent.475818/#post-3086625
		QualitySettings.vSyncCount = 0; 
		// Together with vSync off, this fixes the frame rate at 60, and the screen is kept from
		// sleeping.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	/// <summary>
	/// Raises both balances, saves, then asks the Cash component of each object tagged MoneyPoints
	/// to count up; each tagged object must carry Cash.
	/// </summary>
	public void AddMoney(int amount){
		money += amount;
		moneyTotal += amount;
		SavePreferences ();

		GameObject[] moneyPoints = GameObject.FindGameObjectsWithTag ("MoneyPoints");

		foreach (GameObject moneyPoint in moneyPoints) {
			moneyPoint.GetComponent<Cash> ().CountUpMoney (amount);
		}
	}

	/// <summary>
	/// Lowers only the spendable balance, with no lower bound applied here, then has each
	/// MoneyPoints Cash count down.
	/// </summary>
	public void SubtractMoney(int amount){
		money -= amount;
		SavePreferences ();

		GameObject[] moneyPoints = GameObject.FindGameObjectsWithTag ("MoneyPoints");

		foreach (GameObject moneyPoint in moneyPoints) {
			moneyPoint.GetComponent<Cash> ().CountDownMoney (amount);
		}
	}

	public static void SetSelectedBikeIndex(int index){
		selectedBikeIndex = index;
		SavePreferences ();
	}

	/// <summary>
	/// Unlocks one more level only when the level just played is the highest unlocked, e.g. level 4
	/// of 4 makes 5 while replaying 2 changes nothing; with no level selected it unlocks
	/// regardless. No PLAY_SCENES_CREATED cap applies here.
	/// </summary>
	public static void UnlockNextLevel(){
		if (selectedLevelIndex == -1) {
			// ERROR
			levelsUnlocked += 1;
		} else {
			if (selectedLevelIndex == levelsUnlocked) {
				levelsUnlocked += 1;
			}
		}
		SavePreferences ();
	}

	/// <summary>
	/// Only records the choice; ReadyToLoadLevel performs the scene load afterwards.
	/// </summary>
	public static void LoadLevel(int level){
		selectedLevelIndex = level;
		isJustLoaded = false;
	}

	public static void ReadyToLoadLevel(){
		// Scenes are named by level number, e.g. level 3 loads scene "3".
		SceneManager.LoadScene (selectedLevelIndex.ToString());
	}

	/// <summary>
	/// The flag is set after clearing, so it stays true in the reloaded scene.
	/// </summary>
	public static void RestartLevel(){
		ResetGamePlay ();
		isGameRestarted = true;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Both branches load MainScene; only with a level selected does it also clear the selection,
	/// set the state to GARAGE and clear the restart flag.
	/// </summary>
	public static void ExitLevel(){
		if (selectedLevelIndex == -1) {
			SceneManager.LoadScene ("MainScene");
		} else {
			GameStateManager.gameState = GameStateManager.GameState.GARAGE;
			selectedLevelIndex = -1;
			ResetGamePlay ();
			SceneManager.LoadScene ("MainScene");
		}
	}

	/// <summary>
	/// Unlocks only the level right after the current one, if that scene exists and it isn't
	/// unlocked yet; e.g. winning level 3 with 3 unlocked and 10 created unlocks 4, while winning
	/// level 10 of 10 does nothing.
	/// </summary>
	public static void UnlockNextLevelAtVictory(){
		if ((selectedLevelIndex+1) > PLAY_SCENES_CREATED) {
			// NEXT LEVEL NOT CREATED YET
			// DON'T UNLOCK
			return;
		}
		if ((selectedLevelIndex+1) <= levelsUnlocked) {
			// NEXT LEVEL ALREADY UNLOCKED
			return;
		} else if ( (selectedLevelIndex+1) > levelsUnlocked) {
			// NEXT LEVEL IS THE NEW LEVEL; UNLOCK IT
			levelsUnlocked += 1;
			SavePreferences();
		}
	}

	/// <summary>
	/// After the last created level it returns to MainScene; otherwise it advances the selection
	/// and loads the next numbered scene without unlocking anything.
	/// </summary>
	public void LoadNextLevel(){
		ResetGamePlay ();
		if (selectedLevelIndex == PLAY_SCENES_CREATED) {
			ExitLevel ();
		} else {
			selectedLevelIndex += 1;
			ReadyToLoadLevel ();
		}
	}

	private static void ResetGamePlay(){
		isGameRestarted = false;
	}

	/// <summary>
	/// Defaults: money from defaultMoney, sound, music and notifications on, ads shown, game not
	/// rated.
	/// </summary>
	public void GetPreferences(){
		money = SecurePlayerPrefs.GetInt(PREFERENCE_MONEY, defaultMoney);
		moneyTotal = SecurePlayerPrefs.GetInt(DEBUG_PREFERENCE_MONEY_TOTAL, 0);
		levelsUnlocked = SecurePlayerPrefs.GetInt(PREFERENCE_LEVELS_UNLOCKED, 1);
		soundPlaying = SecurePlayerPrefs.GetBool(PREFERENCE_SELECTED_SOUND_PLAYING, true);
		musicPlaying = SecurePlayerPrefs.GetBool(PREFERENCE_SELECTED_MUSIC_PLAYING, true);
		notificationsEnabled = SecurePlayerPrefs.GetBool(PREFERENCE_SELECTED_NOTIFICATIONS_ENABLED, true);
		dontShowAds = SecurePlayerPrefs.GetBool(PREFERENCE_DONT_SHOW_ADS, false);
		isGameRated= SecurePlayerPrefs.GetBool(PREFERENCE_GAME_RATED, false);
	}

	/// <summary>
	/// Writes every mirrored static and then calls Save; bike and level records have their own save
	/// methods.
	/// </summary>
	public static void SavePreferences(){
		SecurePlayerPrefs.SetInt(PREFERENCE_MONEY, money);
		SecurePlayerPrefs.SetInt(DEBUG_PREFERENCE_MONEY_TOTAL, moneyTotal);
		SecurePlayerPrefs.SetInt(PREFERENCE_LEVELS_UNLOCKED, levelsUnlocked);
		SecurePlayerPrefs.SetBool(PREFERENCE_SELECTED_SOUND_PLAYING, soundPlaying);
		SecurePlayerPrefs.SetBool(PREFERENCE_SELECTED_MUSIC_PLAYING, musicPlaying);
		SecurePlayerPrefs.SetBool(PREFERENCE_SELECTED_NOTIFICATIONS_ENABLED, notificationsEnabled);
		SecurePlayerPrefs.SetBool(PREFERENCE_DONT_SHOW_ADS, dontShowAds);
		SecurePlayerPrefs.SetBool (PREFERENCE_GAME_RATED, isGameRated);
		SecurePlayerPrefs.Save();
	}

	/// <summary>
	/// Reads storage directly, so it can differ from levelsUnlocked until SavePreferences runs.
	/// </summary>
	public static int GetMaxLevelUnlocked(){
		int maxLevelUnlocked = SecurePlayerPrefs.GetInt (PREFERENCE_LEVELS_UNLOCKED, 1);
		return maxLevelUnlocked;
	}

	/// <summary>
	/// Bike 0 defaults to unlocked and the others to locked; upgrade levels default to 0, while
	/// price and upgradesTotalCost are not stored and stay 0.
	/// </summary>
	private BikeData RetrieveSavedBikeState(int uniqueID){
		BikeData data = new BikeData ();
		data.uniqueID = uniqueID;
		if (uniqueID == 0) {
			// FIRST BIKE IS ALWAYS UNLOCKED
			data.isUnlocked = SecurePlayerPrefs.GetBool (PREFERENCE_BIKE_UNLOCKED + uniqueID, true);
		} else {
			data.isUnlocked = SecurePlayerPrefs.GetBool (PREFERENCE_BIKE_UNLOCKED + uniqueID, false);
		}
		data.engineUpgradeLevel = SecurePlayerPrefs.GetInt (PREFERENCE_BIKE_ENGINE_UPGRADE + uniqueID, 0);
		data.brakesUpgradeLevel = SecurePlayerPrefs.GetInt (PREFERENCE_BIKE_BRAKES_UPGRADE + uniqueID, 0);
		data.armourUpgradeLevel = SecurePlayerPrefs.GetInt (PREFERENCE_BIKE_ARMOUR_UPGRADE + uniqueID, 0);
		data.handlingUpgradeLevel = SecurePlayerPrefs.GetInt (PREFERENCE_BIKE_HANDLING_UPGRADE + uniqueID, 0);

		return data;
	}

	/// <summary>
	/// Stores lock state and the four upgrade levels under keys suffixed by uniqueID, then calls
	/// Save.
	/// </summary>
	private void SaveBikeState(BikeData data){
		SecurePlayerPrefs.SetBool (PREFERENCE_BIKE_UNLOCKED + data.uniqueID, data.isUnlocked);
		SecurePlayerPrefs.SetInt (PREFERENCE_BIKE_ENGINE_UPGRADE + data.uniqueID, data.engineUpgradeLevel);
		SecurePlayerPrefs.SetInt (PREFERENCE_BIKE_BRAKES_UPGRADE + data.uniqueID, data.brakesUpgradeLevel);
		SecurePlayerPrefs.SetInt (PREFERENCE_BIKE_ARMOUR_UPGRADE + data.uniqueID, data.armourUpgradeLevel);
		SecurePlayerPrefs.SetInt (PREFERENCE_BIKE_HANDLING_UPGRADE + data.uniqueID, data.handlingUpgradeLevel);

		SecurePlayerPrefs.Save();
	}

	/// <summary>
	/// Each call builds a fresh object; a level never saved comes back incomplete, with zero plays,
	/// score and money and an empty time stamp.
	/// </summary>
	public static LevelData GetLevelData(int level){
		LevelData data = new LevelData();
		data.levelIndex = level;
		data.isComplete = SecurePlayerPrefs.GetBool (PREFERENCE_LEVEL_COMPLETE + data.levelIndex, false);
		data.plays = SecurePlayerPrefs.GetInt (PREFERENCE_LEVEL_PLAYS + data.levelIndex, 0);
		data.score = SecurePlayerPrefs.GetInt (PREFERENCE_LEVEL_SCORE + data.levelIndex, 0);
		data.totalMoney = SecurePlayerPrefs.GetInt (DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL + data.levelIndex, 0);
		data.timeStamp = SecurePlayerPrefs.GetString (PREFERENCES_LEVEL_TIME_STAMP + data.levelIndex, string.Empty);
		return data;
	}

	/// <summary>
	/// Writes every field GetLevelData reads under the same suffixed keys, so a read, change and
	/// save round trip keeps the untouched values.
	/// </summary>
	public static void SaveLevelData(LevelData data){
		SecurePlayerPrefs.SetInt (PREFERENCE_LEVEL_PLAYS + data.levelIndex, data.plays);
		SecurePlayerPrefs.SetInt (PREFERENCE_LEVEL_SCORE + data.levelIndex, data.score);
		SecurePlayerPrefs.SetInt (DEBUG_PREFERENCE_LEVEL_MONEY_TOTAL + data.levelIndex, data.totalMoney);
		SecurePlayerPrefs.SetBool (PREFERENCE_LEVEL_COMPLETE + data.levelIndex, data.isComplete);
		SecurePlayerPrefs.SetString (PREFERENCES_LEVEL_TIME_STAMP + data.levelIndex, data.timeStamp);
		SecurePlayerPrefs.Save ();
	}

	public BikeData GetBikeData(int uniqueID){
		return RetrieveSavedBikeState (uniqueID);
	}

	public void SaveBikeData(BikeData data){
		SaveBikeState (data);
	}

	/// <summary>
	/// The offer values use plain PlayerPrefs and no Save call here, so they reach disk when Unity
	/// next saves PlayerPrefs, such as on quit.
	/// </summary>
	public string GetSPO1TimeStamp(){
		return PlayerPrefs.GetString(SPO1_TIME_STAMP, null);
	}

	public void SetSPO1TimeStamp(string timeStamp){
		PlayerPrefs.SetString (SPO1_TIME_STAMP, timeStamp);
	}

	/// <summary>
	/// The default is bool.FalseString, so a missing key parses as false.
	/// </summary>
	public bool GetSPO1HasSeen(){
		return bool.Parse(PlayerPrefs.GetString(SPO1_HAS_SEEN, bool.FalseString));
	}

	public void SetSPO1HasSeen(bool hasSeen){
		PlayerPrefs.SetString (SPO1_HAS_SEEN, hasSeen.ToString());
	}

	public string GetSDTimeStamp(){
		return PlayerPrefs.GetString(SD_TIME_STAMP, null);
	}

	public void SetSDTimeStamp(string timeStamp){
		PlayerPrefs.SetString (SD_TIME_STAMP, timeStamp);
	}

	public bool GetSDHasSeen(){
		return bool.Parse(PlayerPrefs.GetString(SD_HAS_SEEN, bool.FalseString));
	}

	public void SetSDHasSeen(bool hasSeen){
		PlayerPrefs.SetString (SD_HAS_SEEN, hasSeen.ToString());
	}

	public string GetFSTimeStamp(){
		return PlayerPrefs.GetString(FS_TIME_STAMP, null);
	}

	public void SetFSTimeStamp(string timeStamp){
		PlayerPrefs.SetString (FS_TIME_STAMP, timeStamp);
	}

	public bool GetFSHasSeen(){
		return bool.Parse(PlayerPrefs.GetString(FS_HAS_SEEN, bool.FalseString));
	}

	public void SetFSHasSeen(bool hasSeen){
		PlayerPrefs.SetString (FS_HAS_SEEN, hasSeen.ToString());
	}

	/// <summary>
	/// The Set methods here only ever store true; only a wipe clears these flags.
	/// </summary>
	public void SetDontShowTimers(){
		SecurePlayerPrefs.SetBool (DONT_SHOW_TIMERS, true);
	}

	public bool IsDontShowTimers(){
		return SecurePlayerPrefs.GetBool (DONT_SHOW_TIMERS, false);
	}

	public void SetHasPurchasedCashPack(){
		SecurePlayerPrefs.SetBool (HAS_PURCHASED_CASH_PACKS, true);
	}

	public bool HasPurchasedCashPack(){
		return SecurePlayerPrefs.GetBool (HAS_PURCHASED_CASH_PACKS, false);
	}

	public void SetHasPurchasedSpecialOffers(){
		SecurePlayerPrefs.SetBool (HAS_PURCHASED_SPECIAL_OFFERS, true);
	}

	public bool HasPurchasedSpecialOffers(){
		return SecurePlayerPrefs.GetBool (HAS_PURCHASED_SPECIAL_OFFERS, false);
	}

	public void SetFirstLaunchTimeStamp(){
		SecurePlayerPrefs.SetString (FIRST_LAUNCH_TIME_STAMP, DateTime.Now.ToString());
	}
		
	public string GetFirstLaunchTimeStamp(){
		return SecurePlayerPrefs.GetString (FIRST_LAUNCH_TIME_STAMP, string.Empty);
	}

	/// <summary>
	/// Keys are the quest type with the part number appended, e.g. type "coins" part 2 uses
	/// "coins2".
	/// </summary>
	public void SetQuestRewardClaimed(string questType, int partNumber){
		SecurePlayerPrefs.SetBool (questType+partNumber, true);
	}

	public bool GetQuestIsRewardClaimed(string questType, int partNumber){
		return SecurePlayerPrefs.GetBool (questType+partNumber, false);
	}

	/// <summary>
	/// Kept as a float so fractional amounts add up; GetQuestCurrentCount floors it, so 2.6 reads
	/// as 2.
	/// </summary>
	public void IncrementCurrentQuestCount(string questType, float amount){
		string saveKey = questType + "current_count";
		float currentCount = SecurePlayerPrefs.GetFloat(saveKey, 0) + amount;
		SecurePlayerPrefs.SetFloat (saveKey, currentCount);
	}

	public int GetQuestCurrentCount(string questType){
		string saveKey = questType + "current_count";
		return Mathf.FloorToInt(SecurePlayerPrefs.GetFloat(saveKey, 0));
	}

	/// <summary>
	/// Stores the claim time; the day counter below is kept separately.
	/// </summary>
	public void SetClaimedDailyRewardTimeStamp(){
		SecurePlayerPrefs.SetString (DAILY_REWARD_CLAIMED_TIME_STAMP, DateTime.Now.ToString());
	}

	public string GetClaimedDailyRewardTimeStamp(){
		return SecurePlayerPrefs.GetString (DAILY_REWARD_CLAIMED_TIME_STAMP, string.Empty);
	}

	/// <summary>
	/// Adds one claimed day per call with no limit applied here; only a wipe resets it.
	/// </summary>
	public void SetDailyRewardClaimed(){
		SecurePlayerPrefs.SetInt (DAILY_REWARD_CLAIMED_DAYS, SecurePlayerPrefs.GetInt(DAILY_REWARD_CLAIMED_DAYS, 0)+1);
	}

	public int GetDailyRewardDaysClaimed(){
		return SecurePlayerPrefs.GetInt (DAILY_REWARD_CLAIMED_DAYS, 0);
	}

}
