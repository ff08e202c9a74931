// A level and the rules its tricks, goals, time limit and screens rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	// From the garage into level 1, past its goal screen and count-down, then the given commands.
	static readonly string[] enter = { "wait 1", "tap Level1 OnButtonPress", "wait 2", "tap GoalScreen OnClickListener", "wait 4" };
	// Air for a second (cash goal met with the landing), then ride into the golden wall.
	static readonly string[] win = { "place Bike 5 3 0", "wait 1", "place Bike 5 1 0", "wait 1", "place Bike 97 1 0", "tap Controls MoveForward true", "wait 3" };
	/// <summary>
	/// A second's riding, a broken rider body and three seconds for the game-over screen.
	/// </summary>
	static readonly string[] crash = { "wait 1", "break RiderBody", "wait 3" };

	string Ride(params string[] more) { return Launch(enter.Concat(more).ToArray()); }
	// The bike turned to each angle in the air, a frame apiece.
	static string[] Places(string angles)
	{
		// Height 3 keeps the bike off the ground (the tests land it by placing it at height 1), so
		// each pair of commands is one airborne frame at one angle; "100 190" gives four commands.
		return angles.Split(' ').SelectMany(a => new[] { "place Bike 5 3 " + a, "wait 0.02" }).ToArray();
	}
	/// <summary>
	/// The added newline means the text must end a line, so "Score: $16" would not match a screen
	/// showing "Score: $162".
	/// </summary>
	static bool Shows(string lines) { return Screen.Contains(lines + "\n"); }
	static int Score { get { return Host.Find("MoneyScore").GetComponent<MoneyScore>().pointsEarned; } }
	static int Quest(string type) { return GameManager.gameManager.GetQuestCurrentCount(type); }
	static Transform Bike { get { return Host.Find("Bike").transform; } }

	[Fact]
	public void LevelStartShowsGoalsCountsDownAndRevealsControls()
	{
		Launch("wait 1", "tap Level1 OnButtonPress", "wait 2");
		// The goal screen waits for a tap before the count-down starts.
		Assert.True(Shows("LevelTitle: LEVEL 1\nGoalTimeLimit: 60.0s\nGoalCash: 100\nTapToStart: TAP TO START"), Screen);
		Run("tap GoalScreen OnClickListener", "wait 0.1");
		Assert.True(Shows("CountDownText: Ready"), Screen);
		Assert.False(Shows("TapToStart: TAP TO START"));
		Run("wait 1");
		Assert.True(Shows("CountDownText: set"));
		Run("wait 1");
		Assert.True(Shows("CountDownText: GO!"));
		// GO! still belongs to the count-down; play begins 1.5 seconds later, when the controls
		// and pause button appear and GO! goes.
		Assert.Equal(GameStateManager.GameState.PLAY_COUNT_DOWN, GameStateManager.gameState);
		Run("wait 1.5");
		Assert.Equal(GameStateManager.GameState.PLAY, GameStateManager.gameState);
		Assert.True(Shows("ControlsText: LEAN BACK  LEAN FORWARD  BRAKE  GAS\nPauseButton: II"), Screen);
		Assert.True(Shows("MoneyGoalText: 100"));
		Assert.False(Shows("CountDownText: GO!"));
	}

	[Fact]
	public void ControlsDriveTheBike()
	{
		Ride("tap Controls MoveForward true", "wait 1");
		float x = Bike.position.x;
		// A second of gas moves the bike past x = 3 with the camera kept near it, and raises the
		// exhaust and the engine's pitch.
		Assert.True(x > 3, "gas moves the bike on: " + x);
		Assert.InRange(Host.Find("Camera").transform.position.x, x - 2, x + 1);
		Assert.True(Host.Find("Exhaust").GetComponent<ParticleSystem>().emission.rate.constantMax > 5, "gas raises the exhaust");
		Assert.True(Host.Find("Bike").GetComponent<BikeSoundManager>().engineSound.pitch > 0.8f, "gas raises the engine's pitch");
		Run("tap Controls MoveForward false", "tap Controls MoveBackward true", "wait 1");
		Assert.True(Bike.position.x < x, "brake and reverse bring it back");
		Run("tap Controls MoveBackward false", "tap Controls RotateCounterClockwise true", "wait 0.3", "tap Controls RotateCounterClockwise false");
		float back = Bike.eulerAngles.z;
		// Leaning back 0.3 seconds tilts it 5 to 90 degrees; leaning forward a second brings the
		// angle down, possibly below zero, where it wraps past 270.
		Assert.InRange(back, 5, 90);
		Run("tap Controls RotateClockwise true", "wait 1", "tap Controls RotateClockwise false");
		Assert.True(Bike.eulerAngles.z < back || Bike.eulerAngles.z > 270, "leans forward");
	}

	[Fact]
	public void TricksScoreShowAndCountTowardQuests()
	{
		Ride(Places("30 100 190 280 310 0"));
		Assert.True(Shows("TrickText: Airing!"), Screen);
		// Placing it at height 1 lands it level; the flip is named on landing, the perfect landing
		// half a second later.
		Run("place Bike 5 1 0", "wait 0.6");
		Assert.True(Shows("TrickText: Back Flip"), Screen);
		Run("wait 0.5");
		Assert.True(Shows("TrickText: Perfect Landing!"), Screen);
		Assert.Equal(1, Quest("BACK_FLIP"));
		Assert.Equal(1, Quest("PERFECT_LANDING"));
		Assert.True(Shows("Score: $162"), Screen); // a flip 100, the landing 50, 6 frames airing 2 each
	}

	[Fact]
	public void CashGoalCountsDownAndCompletes()
	{
		Ride("place Bike 5 3 0", "wait 0.02", "place Bike 5 1 0", "wait 1");
		// One frame of air pays 2 and the perfect landing 50, so 100 − 52 leaves 48 and the goal
		// is not met.
		Assert.True(Shows("MoneyGoalText: 48"), Screen);
		Assert.False(Host.Find("Goals").GetComponent<Goals>().IsLevelComplete());
		// A further second of air pays more than the 48 left, so the goal reads EARNED and the
		// level counts as complete.
		Run("place Bike 5 3 0", "wait 1");
		Assert.True(Shows("MoneyGoalText: EARNED"), Screen);
		Assert.True(Host.Find("Goals").GetComponent<Goals>().IsLevelComplete());
	}

	[Fact]
	public void TimeLimitEndsTheRun()
	{
		Ride("wait 30");
		// After 30 seconds 29.0 remain and the run goes on; 31 more take it past zero into GAME
		// OVER.
		Assert.True(Shows("TimeLeft: 29.0"), Screen);
		Assert.False(Shows("GameOverTitle: GAME OVER"));
		Run("wait 31");
		Assert.Equal(GameStateManager.GameState.GAME_OVER, GameStateManager.gameState);
		Assert.True(Shows("TimeLeft: 0.0"), Screen);
		Assert.True(Shows("GameOverTitle: GAME OVER"), Screen);
	}

	[Theory]
	[InlineData("place Bike 5 1 180")]
	[InlineData("break RiderBody")]
	public void CrashShowsGameOverAndPaysTheRun(string blow)
	{
		// Both blows, turning the bike upside down on the ground or breaking the rider, end the
		// run after some air and a landing.
		Ride("place Bike 5 3 0", "wait 0.5", "place Bike 5 1 0", "wait 1", blow, "wait 3");
		int score = Score;
		Assert.Equal(GameStateManager.GameState.GAME_OVER, GameStateManager.gameState);
		// A crash leaves the level not completed but still pays the run: money rises by the score,
		// and the level records one play and that score.
		Assert.True(Shows("GameOverTitle: GAME OVER\nBestScore: level not completed\nGameOverMoney: $" + score), Screen);
		Assert.True(Shows("PlaysToUnlockNextLevel: 2"), Screen);
		Assert.Equal(1000 + score, GameManager.money);
		GameManager.LevelData level = GameManager.GetLevelData(1);
		Assert.Equal(1, level.plays);
		Assert.Equal(score, level.score);
		Assert.False(level.isComplete);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GoldenWallEndsTheRunInVictoryOnlyWithGoalsMet(bool goalsMet)
	{
		// Skipping the first four commands of win drops the air and the landing, so the cash goal
		// is unmet when the bike meets the wall.
		Ride(goalsMet ? win : win.Skip(4).ToArray());
		int score = Score;
		// A completed level pays its $300 reward on top of the score, unlocks level 2 and offers
		// the next level; otherwise the wall gives GAME OVER and only the score is paid.
		Assert.Equal(goalsMet, Shows("VictoryTitle: LEVEL COMPLETE\nVictoryMoney: $" + (score + 300)));
		Assert.Equal(goalsMet, Shows("LevelReward: $300"));
		Assert.Equal(goalsMet, Shows("NextLevelButton: NEXT LEVEL"));
		Assert.Equal(!goalsMet, Shows("GameOverTitle: GAME OVER"));
		Assert.Equal(goalsMet, GameManager.GetLevelData(1).isComplete);
		Assert.Equal(goalsMet ? 2 : 1, GameManager.GetMaxLevelUnlocked());
		Assert.Equal(1000 + score + (goalsMet ? 300 : 0), GameManager.money);
	}

	[Fact]
	public void DoubleCashPaysTheRunAgain()
	{
		// Five back flips at 100 each plus 2 a frame for the twenty frames of air come before the
		// crash, so the score is at least 500.
		Ride(Places("100 190 280 310 100 190 280 310 100 190 280 310 100 190 280 310 100 190 280 310").Concat(crash).ToArray());
		int score = Score;
		Assert.True(score >= 500);
		Assert.True(Shows("GameOverDoubleCash: DOUBLE CASH"), Screen);
		Run("tap GameOverDoubleCash Click", "wait 2");
		// Double cash pays the score a second time, money reaching 1,000 + 2 × score, shows the
		// doubled figure with thousands separators, and its button goes.
		Assert.Equal(1000 + 2 * score, GameManager.money);
		Assert.True(Shows("GameOverMoney: $" + (2 * score).ToString("n0")), Screen);
		Assert.False(Shows("GameOverDoubleCash: DOUBLE CASH"));
	}

	[Fact]
	public void PauseResumesRestartsAndExits()
	{
		Ride("tap Controls MoveForward true", "wait 0.5", "tap PauseButton Click", "wait 0.5");
		Assert.True(Shows("PauseTitle: PAUSED"), Screen);
		// While paused, three seconds move neither the bike nor the time left.
		float x = Bike.position.x;
		string time = Screen.Split('\n').First(l => l.StartsWith("TimeLeft"));
		Run("wait 3");
		Assert.Equal(x, Bike.position.x);
		Assert.True(Shows(time));
		Run("tap ResumeButton Click", "tap Controls MoveForward true", "wait 1");
		Assert.False(Shows("PauseTitle: PAUSED"));
		Assert.True(Bike.position.x > x + 3);
		Run("tap PauseButton Click", "wait 0.5", "tap PauseRestart Click", "wait 1");
		// Restart replays the level from full time: a second after it 59.0 remain and play is on.
		Assert.True(Shows("TimeLeft: 59.0"), Screen);
		Assert.Equal(GameStateManager.GameState.PLAY, GameStateManager.gameState);
		Run("tap PauseButton Click", "wait 0.5", "tap PauseExit Click", "wait 1");
		Assert.StartsWith("scene: MainScene", Screen);
	}

	[Theory]
	[InlineData("NextLevelButton", "scene: 2", "LevelTitle: LEVEL 2\nGoalTimeLimit: 60.0s\nGoalFrontFlips: x1")]
	[InlineData("VictoryRestart", "scene: 1", "ControlsText: LEAN BACK  LEAN FORWARD  BRAKE  GAS")]
	[InlineData("VictoryExit", "scene: MainScene", "")]
	[InlineData("GameOverExit", "scene: MainScene", "")]
	public void AfterARunTheButtonsLeadOn(string button, string scene, string shown)
	{
		// The game-over buttons need a crash, the victory buttons a win.
		Ride(button.StartsWith("GameOver") ? crash : win);
		Run("tap " + button + " Click", "wait 2");
		Assert.StartsWith(scene + "\n", Screen);
		Assert.True(Shows(shown), Screen);
	}

	[Fact]
	public void GroundMeshIsBuiltFromItsCollider()
	{
		Launch("wait 1", "tap Level1 OnButtonPress", "wait 2");
		Mesh mesh = Host.Find("Ground").GetComponent<MeshFilter>().mesh;
		Vector2[] points = Host.Find("Ground").GetComponent<PolygonCollider2D>().points;
		// The mesh takes the collider's points as its vertices at z = 0 and covers them with two
		// triangles.
		Assert.Equal(points.Select(p => new Vector3(p.x, p.y, 0)), mesh.vertices);
		Assert.Equal(6, mesh.triangles.Length);
		float area = 0;
		for (int i = 0; i < 6; i += 3)
		{
			Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
			// Each triangle's area is half the absolute cross product of two of its edges; the two
			// must add to 850, a 170 by 5 ground.
			area += Mathf.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
		}
		Assert.Equal(170 * 5, area, 2);
	}

	// A back flip turns through 90, 180 and 270 then past 300; a front flip the other way and
	// past 60; a half turn, or a turn short of the threshold, is no flip.
	[Theory]
	[InlineData("30 100 190 280 310", 1, 0)]
	[InlineData("330 260 170 80 30", 0, 1)]
	[InlineData("100 190 280 310 100 190 280 310", 2, 0)]
	[InlineData("100 190 100 30", 0, 0)]
	[InlineData("260 170 260 330", 0, 0)]
	[InlineData("100 190 280 295", 0, 0)]
	[InlineData("330 260 170 80 65", 0, 0)]
	public void FlipsAreDetectedByTheAnglesPassed(string angles, int backFlips, int frontFlips)
	{
		// In the two-flip case the second flip counts from 100 again after 310, so each finished
		// sequence starts a new one.
		Ride(Places(angles));
		Assert.Equal(backFlips, Quest("BACK_FLIP"));
		Assert.Equal(frontFlips, Quest("FRONT_FLIP"));
	}

	// A wheelie rides on the rear wheel alone, a stoppie on the front; both only while moving.
	[Theory]
	[InlineData("30", "Wheelie!", "WHEELIE", true)]
	[InlineData("-30", "Stoppie!", "STOPPIE", true)]
	[InlineData("30", "Wheelie!", "WHEELIE", false)]
	public void WheelieAndStoppieNeedOneWheelUpWhileMoving(string angle, string text, string quest, bool moving)
	{
		// The bike is set on the ground tilted, nose up at 30 or down at -30; the trick is not
		// named within 0.2 seconds, only after a further 1.5, and setting it level ends it and
		// counts its quest.
		Ride("tap Controls MoveForward " + moving, "wait 0.5", "place Bike 10 1 " + angle, "wait 0.2");
		Assert.False(Shows("TrickText: " + text));
		Run("wait 1.5");
		Assert.Equal(moving, Shows("TrickText: " + text));
		Run("place Bike 30 1 0", "wait 0.5");
		Assert.Equal(moving ? 1 : 0, Quest(quest));
	}

	// Points per second below one a frame still add up: airing, a wheelie, a stoppie.
	[Theory]
	[InlineData("5 3 0")]
	[InlineData("10 1 30")]
	[InlineData("10 1 -30")]
	public void TrickPointsBelowOneAFrameAddUp(string place)
	{
		Ride("tap Controls MoveForward true", "wait 0.5");
		GameObject tricks = Host.Find("TrickManager");
		// At 30 points a second each frame earns less than one, so points only add up if the
		// fraction carries over; 15 to 30 over a second allows for a trick that starts counting
		// part-way through.
		tricks.GetComponent<AiringTrickHandler>().pointsPerSecond = tricks.GetComponent<WheelieTrickHandler>().pointsPerSecond
			= tricks.GetComponent<StoppieTrickHandler>().pointsPerSecond = 30;
		int before = Score;
		Run("place Bike " + place, "wait 1");
		Assert.InRange(Score - before, 15, 30);
	}

	// Only a landing on both wheels at once from the air is perfect; not the first one from the start.
	[Theory]
	[InlineData("", 0)]
	[InlineData("3 0,1 0", 1)]
	[InlineData("3 0,1 30,1 0", 0)]
	[InlineData("3 0,1 -30,1 0", 0)]
	[InlineData("3 0,1 0,3 0,1 0", 2)]
	public void PerfectLandingIsBothWheelsAtOnce(string moves, int landings)
	{
		// Each move places the bike at x = 5 with a height and angle for 0.1 seconds; touching
		// down tilted at 30 or -30 before going level spoils the landing, while two clean drops
		// count two.
		Ride(moves.Split(',', System.StringSplitOptions.RemoveEmptyEntries).SelectMany(m => new[] { "place Bike 5 " + m, "wait 0.1" }).ToArray());
		Run("wait 1");
		Assert.Equal(landings, Quest("PERFECT_LANDING"));
	}

	[Fact]
	public void BestScoreShowsOnGameOverOfACompletedLevel()
	{
		Ride(crash);
		Assert.True(Shows("BestScore: level not completed"), Screen);
		Ride(win);
		int best = GameManager.GetLevelData(1).score;
		// A win's best score includes the $300 level reward.
		Assert.Equal(Score + 300, best);
		Launch("wait 1", "tap Level1 OnButtonPress", "wait 6", "wait 1", "break RiderBody", "wait 3");
		// A crash on the completed level shows that best with thousands separators; the next run's
		// four back flips beat it, show new best and replace the stored score.
		Assert.True(Shows("BestScore: Best $" + best.ToString("n0")), Screen);
		Launch(new[] { "wait 1", "tap Level1 OnButtonPress", "wait 6" }.Concat(Places("100 190 280 310 100 190 280 310 100 190 280 310 100 190 280 310")).Concat(crash).ToArray());
		Assert.True(Score > best);
		Assert.True(Shows("BestScore: new best Score!"), Screen);
		Assert.Equal(Score, GameManager.GetLevelData(1).score);
	}

	[Fact]
	public void TimeLimitPausedAndResumedStillEndsTheRun()
	{
		Ride("wait 10", "tap PauseButton Click", "wait 5");
		// Ten seconds of play leave 49.0; paused 25 seconds it stays there, and 48 more after
		// resuming leave 1.0 with play still on.
		Assert.True(Shows("TimeLeft: 49.0"), Screen);
		Run("wait 20");
		Assert.True(Shows("TimeLeft: 49.0"), Screen);
		Run("tap ResumeButton Click", "wait 48");
		Assert.True(Shows("TimeLeft: 1.0"), Screen);
		Assert.Equal(GameStateManager.GameState.PLAY, GameStateManager.gameState);
		Run("wait 2");
		Assert.Equal(GameStateManager.GameState.GAME_OVER, GameStateManager.gameState);
		Assert.True(Shows("GameOverTitle: GAME OVER"), Screen);
	}

	// The next level unlocks at the first victory only, and never past the last level made.
	[Fact]
	public void VictoryUnlocksTheNextLevelOnce()
	{
		Ride(win);
		Assert.Equal(2, GameManager.GetMaxLevelUnlocked());
		Launch(new[] { "wait 1", "tap Level1 OnButtonPress", "wait 6" }.Concat(win).ToArray());
		Assert.True(Shows("VictoryTitle: LEVEL COMPLETE"), Screen);
		// Winning level 1 a second time leaves the maximum at 2.
		Assert.Equal(2, GameManager.GetMaxLevelUnlocked());
		// Unlocking every level made lets the run start on level 25; winning there keeps the
		// maximum at 25 and offers no next level.
		GameManager.levelsUnlocked = LevelManager.levelsCreated;
		GameManager.SavePreferences();
		Launch("wait 1", "tap Level25 OnButtonPress", "wait 2", "tap GoalScreen OnClickListener", "wait 4",
			"tap Controls MoveForward true", "wait 0.5", "place Bike 10 1 -30", "wait 1.5", "place Bike 97 1 0", "wait 3");
		Assert.True(Shows("VictoryTitle: LEVEL COMPLETE"), Screen);
		Assert.Equal(25, GameManager.GetMaxLevelUnlocked());
		Assert.False(Shows("NextLevelButton: NEXT LEVEL"));
	}

	// Double cash is offered only for a run earning 500 or more (airing pays 2 a frame).
	[Theory]
	[InlineData("4.1333", 498, false)]
	[InlineData("4.15", 500, true)]
	public void DoubleCashOnlyFromFiveHundred(string air, int score, bool offered)
	{
		// 498 is 249 frames of air at 2, just short of the 500 that offers double cash; 500 is 250
		// frames.
		Ride("place Bike 5 3 0", "wait " + air, "break RiderBody", "wait 3");
		Assert.Equal(score, Score);
		Assert.Equal(offered, Shows("GameOverDoubleCash: DOUBLE CASH"));
	}
}
