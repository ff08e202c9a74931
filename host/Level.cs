// The level scenes "1" to "25": one flat track, the bike's spawn point, the golden wall near the
// end and the in-level screens (goals, count-down, controls, tricks, pause, game over, victory).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The ground goes on this layer, and every trick handler's obstaclesMask is built from it
	/// below.
	/// </summary>
	const int ObstaclesLayer = 8;

	// Goals of level n, row (n - 1) % 5: time limit, cash, front flips, back flips, wheelie and
	// stoppie seconds, perfect landings.
	static readonly float[][] goalTable =
	{
		new float[] { 60, 100, 0, 0, 0, 0, 0 },
		new float[] { 60, 0, 1, 0, 0, 0, 0 },
		new float[] { 60, 0, 0, 1, 0, 0, 1 },
		new float[] { 60, 200, 0, 0, 1.5f, 0, 0 },
		new float[] { 45, 0, 0, 0, 0, 1, 0 },
	};

	public static void Level(int level)
	{
		GameObject ground = Obj("Ground", (GameObject)null, typeof(PolygonCollider2D), typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshObject));
		ground.tag = "Obstacles";
		ground.layer = ObstaclesLayer;
		// The ground is a box from x -50 to 120 and y -5 to 0, so the track's surface is at y 0.
		ground.GetComponent<PolygonCollider2D>().points = Box(-50, -5, 120, 0);
		// The spawn point is at height 1, which is where the bike frame's origin sits when its
		// wheels rest on the ground at y 0.
		Obj("BikeSpawner", (GameObject)null, typeof(BikeSpawner)).transform.position = new Vector3(0, 1);

		// The level must be at least 1, since (level - 1) % 5 is negative below that. Levels cycle
		// through the five rows: 1 and 6 use row 0, and 25 uses row 4.
		float[] row = goalTable[(level - 1) % goalTable.Length];
		Goals goals = Obj("Goals", (GameObject)null, typeof(Goals)).GetComponent<Goals>();
		goals.tag = "Goals";
		// The cash goal grows with each round of five levels: (level + 4) / 5 is 1 for levels 1 to
		// 5 and 5 for levels 21 to 25. For example, level 9 takes row 3, so its cash goal is 200 *
		// 2 = 400.
		goals.timeLimit = row[0]; goals.cash = (int)row[1] * ((level + 4) / 5); goals.frontFlips = (int)row[2]; goals.backFlips = (int)row[3];
		goals.wheelieDuration = row[4]; goals.stoppieDuration = row[5]; goals.perfectLandings = (int)row[6];

		GameObject canvas = Ui("Canvas", null, typeof(AudioSource));
		canvas.tag = "Canvas";
		GameObject scoreObject = Ui("MoneyScore", canvas, typeof(MoneyScore), typeof(AudioSource));
		Label("Score", scoreObject, "$0");
		MoneyScore score = scoreObject.GetComponent<MoneyScore>();
		score.pointAddingSpeed = 10; score.minSoundWait = 0.5f;

		// Tricks: each handler scores into MoneyScore and names its trick in TrickText.
		Text trickText = Label("TrickText", canvas);
		// All six handlers share one object with TrickEventHandler, and each is given that same
		// TrickEventHandler and MoneyScore.
		GameObject tricks = Obj("TrickManager", (GameObject)null, typeof(TrickManager), typeof(TrickEventHandler), typeof(AiringTrickHandler),
			typeof(BackFlipTrickHandler), typeof(FrontFlipTrickHandler), typeof(LandingTrickHandler), typeof(WheelieTrickHandler), typeof(StoppieTrickHandler));
		tricks.tag = "TrickManager";
		var events = tricks.GetComponent<TrickEventHandler>();
		events.trickText = trickText; events.animator = Clip(trickText.gameObject, "Show", 0.3f); events.showDuration = 0.5f;
		// 1 << 8 = 256, a mask that selects only the Obstacles layer the ground is on.
		LayerMask mask = 1 << ObstaclesLayer;
		var air = tricks.GetComponent<AiringTrickHandler>();
		air.pointsPerSecond = 120; air.minSeconds = 0.5f; air.groundRaycastLength = 0.3f; air.obstaclesMask = mask; air.moneyScore = score; air.trickHandler = events;
		var back = tricks.GetComponent<BackFlipTrickHandler>();
		back.angleThreshold = 300; back.pointsPerFlip = 100; back.obstaclesMask = mask; back.moneyScore = score; back.trickHandler = events;
		var front = tricks.GetComponent<FrontFlipTrickHandler>();
		front.angleThreshold = 60; front.pointsPerFlip = 100; front.obstaclesMask = mask; front.moneyScore = score; front.trickHandler = events;
		var landing = tricks.GetComponent<LandingTrickHandler>();
		landing.perfectLandingPoints = 50; landing.groundRaycastLength = 0.3f; landing.obstaclesMask = mask; landing.moneyScore = score; landing.trickHandler = events;
		var wheelie = tricks.GetComponent<WheelieTrickHandler>();
		wheelie.minDistanceThreshold = 0.3f; wheelie.groundedWheelMinDistance = 0.3f; wheelie.minTimeThreshold = 0.3f; wheelie.minSpeedThreshold = 1;
		wheelie.pointsPerSecond = 120; wheelie.obstaclesMask = mask; wheelie.moneyScore = score; wheelie.trickHandler = events;
		var stoppie = tricks.GetComponent<StoppieTrickHandler>();
		stoppie.minDistanceThreshold = 0.3f; stoppie.groundedWheelMinDistance = 0.3f; stoppie.minTimeThreshold = 0.3f; stoppie.minSpeedThreshold = 1;
		stoppie.pointsPerSecond = 120; stoppie.obstaclesMask = mask; stoppie.moneyScore = score; stoppie.trickHandler = events;

		// The fader over the play screen: Reveal at the start, Hide before leaving ("Hidden" at its end).
		GameObject faderObject = Dialog("PlayFader", canvas, null, typeof(PlayFader));
		// Both clips belong to the one fader, which GameOver, Victory and PauseMenu all receive.
		Clip(faderObject, "Reveal", 0.5f, 0);
		Clip(faderObject, "Hide", 0.5f, 1, "Hidden");
		PlayFader fader = faderObject.GetComponent<PlayFader>();

		// Both GameOver and Victory are dialogs driven by an "Opened" bool, and their money
		// counters read the one MoneyScore.
		GameObject overObject = Dialog("GameOver", canvas, "Opened", typeof(GameOver));
		overObject.tag = "GameOver";
		Label("GameOverTitle", overObject, "GAME OVER");
		Label("BestScore", overObject).gameObject.AddComponent<BestScore>();
		GameOver over = overObject.GetComponent<GameOver>();
		over.screenRevealDelay = 1; over.gameStopDelay = 1; over.fader = fader;
		over.moneyCounter = Counter("GameOverMoney", overObject, score);
		// Only the double cash button is stored on the script. Restart and exit exist only as tap
		// routes into it.
		over.doubleCashButton = TapButton("GameOverDoubleCash", overObject, over, "DoubleCashPressed", "DOUBLE CASH");
		TapButton("GameOverRestart", overObject, over, "OnRestartClicked", "RESTART");
		TapButton("GameOverExit", overObject, over, "OnExitClicked", "EXIT");
		Label("PlaysToUnlockNextLevel", Ui("NextLevelHint", overObject, typeof(Image), typeof(NextLevelHint)));

		GameObject winObject = Dialog("Victory", canvas, "Opened", typeof(Victory), typeof(AudioSource));
		Label("VictoryTitle", winObject, "LEVEL COMPLETE");
		Victory win = winObject.GetComponent<Victory>();
		win.screenRevealDelay = 1; win.gameStopDelay = 1; win.fader = fader; win.victorySound = winObject.GetComponent<AudioSource>();
		win.moneyCounter = Counter("VictoryMoney", winObject, score);
		win.doubleCashButton = TapButton("VictoryDoubleCash", winObject, win, "DoubleCashPressed", "DOUBLE CASH");
		TapButton("VictoryRestart", winObject, win, "OnRestartClicked", "RESTART");
		TapButton("VictoryExit", winObject, win, "OnExitClicked", "EXIT");
		GameObject rewards = Ui("LevelRewards", winObject, typeof(LevelRewards));
		rewards.GetComponent<LevelRewards>().rewardText = Label("LevelReward", rewards);
		win.nextLevelButton = TapButton("NextLevelButton", winObject, win, "OnNextLevelClicked", "NEXT LEVEL");
		// The icon is a child of the next level button and starts inactive. The NextLevelButton
		// script receives it as nextLevel.
		GameObject nextIcon = Ui("NextLevelIcon", win.nextLevelButton, typeof(Image));
		nextIcon.SetActive(false);
		win.nextLevelButton.AddComponent<NextLevelButton>().nextLevel = nextIcon;

		GameObject wall = Obj("GoldenWall", (GameObject)null, typeof(PolygonCollider2D), typeof(GoldenWall));
		var wallCollider = wall.GetComponent<PolygonCollider2D>();
		// A trigger box from x 100 to 101 and y 0.2 to 10, lying on the track, which runs to x
		// 120. Being a trigger, it doesn't stop the bike physically.
		wallCollider.points = Box(100, 0.2f, 101, 10); wallCollider.isTrigger = true;
		var golden = wall.GetComponent<GoldenWall>();
		// The wall holds both end screens, the victory screen and the game over screen.
		golden.bikeBreakForce = 100; golden.riderBreakForce = 50; golden.victoryScreen = win; golden.gameOverScreen = over;

		// Goal screen, count-down, then the controls.
		GameObject goalObject = Ui("GoalScreen", canvas, typeof(CanvasGroup), typeof(GoalScreen));
		Clip(goalObject, "Hide", 0.3f, 0);
		GoalScreen goalScreen = goalObject.GetComponent<GoalScreen>();
		goalScreen.titleText = Label("LevelTitle", goalObject);
		GameObject list = Ui("GoalList", goalObject, typeof(VerticalLayoutGroup));
		goalScreen.timeLimit = Objective("TimeLimit", list); goalScreen.moneyGoal = Objective("Cash", list);
		goalScreen.frontFlipGoal = Objective("FrontFlips", list); goalScreen.backFlipGoal = Objective("BackFlips", list);
		goalScreen.wheelieGoal = Objective("Wheelie", list); goalScreen.stoppieGoal = Objective("Stoppie", list);
		goalScreen.perfectLandingGoal = Objective("PerfectLandings", list);
		Label("TapToStart", goalObject, "TAP TO START");

		GameObject playObject = Dialog("GamePlay", canvas, "Showing", typeof(GamePlay));
		Label("ControlsText", Ui("Controls", playObject, typeof(ControllButtons)), "LEAN BACK  LEAN FORWARD  BRAKE  GAS");
		GameObject startObject = Dialog("StartScreen", canvas, null, typeof(StartScreen));
		startObject.GetComponent<CanvasGroup>().blocksRaycasts = true; // its tap (OnButtonClick) skips the count-down
		Label("CountDownText", startObject);
		Clip(startObject, "CountDown", 1, float.NaN, "CountDown");
		Clip(startObject, "Hide", 0.3f, 0);
		StartScreen start = startObject.GetComponent<StartScreen>();
		start.initialColor = new Color(1, 1, 1); start.finalColor = new Color(1, 0.8f, 0); start.gamePlay = playObject.GetComponent<GamePlay>();
		// The chain runs from the goal screen to the start screen and then to the gameplay dialog.
		// The references are set once all three objects exist.
		goalScreen.startScreen = start;

		// The goal counters shown while riding.
		GameObject counters = Ui("GoalCounters", canvas, typeof(GoalsListPopulator), typeof(AudioSource));
		var populator = counters.GetComponent<GoalsListPopulator>();
		// Only the money goal is connected to the score here; the other goal counters get just
		// their scripts.
		populator.moneyGoal = GoalCounter("MoneyGoal", counters, typeof(MoneyGoal));
		populator.moneyGoal.GetComponent<MoneyGoal>().moneyScore = score;
		populator.frontFlipGoal = GoalCounter("FrontFlipGoal", counters, typeof(FrontFlipGoal));
		populator.backFlipGoal = GoalCounter("BackFlipGoal", counters, typeof(BackFlipGoal));
		populator.wheelieGoal = GoalCounter("WheelieGoal", counters, typeof(WheelieGoal));
		populator.stoppieGoal = GoalCounter("StoppieGoal", counters, typeof(StoppieGoal));
		populator.perfectLandingGoal = GoalCounter("PerfectLandingGoal", counters, typeof(PerfectLandingGoal));
		populator.completedGoals = Label("GoalsCompleted", counters, "GOALS COMPLETED").gameObject;
		// The completed label is stored as its GameObject and starts inactive, like every goal
		// counter.
		populator.completedGoals.SetActive(false);

		GameObject timeObject = Ui("TimeLimit", canvas, typeof(TimeLimit));
		Label("TimeLeft", timeObject);
		TimeLimit time = timeObject.GetComponent<TimeLimit>();
		// TimeLimit and the golden wall share the same GameOver screen.
		time.gameOver = over;

		GameObject pauseObject = Dialog("PauseMenu", canvas, "Opened", typeof(PauseMenu));
		Label("PauseTitle", pauseObject, "PAUSED");
		PauseMenu pause = pauseObject.GetComponent<PauseMenu>();
		pause.fader = fader; pause.timeLimit = time;
		// The pause button sits under the GamePlay dialog, so a tap reaches it only while
		// GamePlay's CanvasGroup takes taps. Resume, restart and exit sit under the pause dialog
		// instead.
		TapButton("PauseButton", playObject, pause, "OnPauseClicked", "II");
		TapButton("ResumeButton", pauseObject, pause, "OnResumeClicked", "RESUME");
		TapButton("PauseRestart", pauseObject, pause, "OnRestartClicked", "RESTART");
		TapButton("PauseExit", pauseObject, pause, "OnExitClicked", "EXIT");

		GameObject cam = Obj("Camera", (GameObject)null, typeof(Camera), typeof(CameraFollow), typeof(CameraScaler));
		// The camera starts at the spawn height, y 1, and at z -10.
		cam.transform.position = new Vector3(0, 1, -10);
		cam.GetComponent<CameraFollow>().smoothDamp = 10;
		var scaler = cam.GetComponent<CameraScaler>();
		scaler.targetWidth = 1920; scaler.targetHeight = 1080; scaler.targetOrthographicSize = 5;

		GameObject analytics = Obj("UnityAnalytics", (GameObject)null, typeof(LevelComplete));
		analytics.tag = "UnityAnalytics";
		var complete = analytics.GetComponent<LevelComplete>();
		// LevelComplete reads the same TimeLimit and MoneyScore that the screen uses.
		complete.timeLimit = time; complete.moneyScore = score;
	}

	static GameObject Ui(string name, GameObject parent, params Type[] components)
	{
		// RectTransform goes first in the list handed to Obj, followed by the given components in
		// their order.
		return Obj(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
	}

	// A screen with a CanvasGroup that starts hidden; its bool, when named, shows it when true and
	// hides it when false.
	static GameObject Dialog(string name, GameObject parent, string boolName, params Type[] components)
	{
		// The resulting component order is RectTransform, CanvasGroup, then the given scripts.
		GameObject g = Ui(name, parent, components.Prepend(typeof(CanvasGroup)).ToArray());
		// With a name such as "Opened", Hide gets "Opened=true" and "Opened=false". With a null
		// name, the show argument is null.
		Hide(g, boolName == null ? null : boolName + "=true", boolName + "=false", 0.3f);
		return g;
	}

	// A button whose tap the engine sends to a method of a script elsewhere: `tap NAME Click`.
	static GameObject TapButton(string name, GameObject parent, MonoBehaviour target, string method, string text)
	{
		// A button is a Label with a MenuButton added. Tapping it with "tap NAME Click" calls
		// target.method.
		MenuButton b = Label(name, parent, text).gameObject.AddComponent<MenuButton>();
		b.target = target; b.method = method;
		return b.gameObject;
	}

	static MoneyCounter Counter(string name, GameObject parent, MoneyScore score)
	{
		// Every counter made here reads the same MoneyScore passed in, and gets an AudioSource of
		// its own.
		MoneyCounter counter = Label(name, parent).gameObject.AddComponent<MoneyCounter>();
		counter.gameObject.AddComponent<AudioSource>();
		counter.pointsCountDuration = 1; counter.moneyScore = score;
		return counter;
	}

	static ObjectiveItem Objective(string name, GameObject list)
	{
		// For the name "Cash", this makes "ObjectiveCash" holding the label "GoalCash".
		ObjectiveItem item = Ui("Objective" + name, list, typeof(ObjectiveItem)).GetComponent<ObjectiveItem>();
		item.amountText = Label("Goal" + name, item.gameObject);
		return item;
	}

	static GameObject GoalCounter(string name, GameObject parent, Type script)
	{
		// The counter gets a RectTransform, Image, Animator and the given script, plus a label
		// named NAME + "Text", and starts inactive.
		GameObject g = Ui(name, parent, typeof(Image), typeof(Animator), script);
		Label(name + "Text", g);
		g.SetActive(false);
		return g;
	}
}
