/*
 * Shows a locked level tile with a countdown to its unlock. InitializeAndShow asks the stored
 * level data for the seconds left, saves that data back, and starts two coroutines. One pulses the
 * offer overlay's alpha; the other ticks the countdown label once per real second. When the
 * countdown ends, the level record is reset, the next level is unlocked and NextLevel swaps in the
 * unlocked state. UnlockImmediately applies the same record changes without that swap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LockedState : MonoBehaviour {

	public GameObject lockedOfferState;
	public GameObject lockedCountdownState;
	private NextLevel callback;
	public Text countDownTimer;
	public Text levelNumberText;
	private int levelNumber;

	private float remainingSeconds;

	public void InitializeAndShow (NextLevel callback, int levelNumber, float secondsTimeLimit) {
		this.callback = callback;
		this.levelNumber = levelNumber;

		gameObject.SetActive (true);
		levelNumberText.text = levelNumber.ToString ();

		GameManager.LevelData level = GameManager.GetLevelData (levelNumber);
		float secondsRemaining = level.GetSecondsRemaining (secondsTimeLimit);
		GameManager.SaveLevelData (level);

		StartCoroutine (CountDownTimer(secondsRemaining));
		StartCoroutine (CrossFadeStates(secondsRemaining));
	}

	private IEnumerator CrossFadeStates (float remainingSeconds) {
		CanvasGroup canvas = lockedOfferState.GetComponent<CanvasGroup>();
		while (remainingSeconds > 0) {
			// Uses the sine of the seconds left, clamped to 0..1, so the overlay is visible for
			// about half of each 2π-second cycle.
			canvas.alpha = Mathf.Clamp(Mathf.Sin(remainingSeconds), 0, 1);
			remainingSeconds -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator CountDownTimer (float seconds) {
		yield return new WaitForFixedUpdate();
		// This field is the value OnButtonPress hands on, so it tracks the live countdown.
		this.remainingSeconds = seconds;
		while (remainingSeconds > 0) {
			remainingSeconds--;
			this.countDownTimer.text = FormatTimeRemaining(remainingSeconds);
			yield return new WaitForSecondsRealtime(1.0f);
		}

		remainingSeconds = 0;
		ContDownTimerFinished();
	}

	private void ContDownTimerFinished () {
		print ("LEVEL UNLOCKED!");

		GameManager.LevelData level = GameManager.GetLevelData (levelNumber);
		level.plays = 0;
		level.timeStamp = level.unlockedTimeStamp;

		GameManager.SaveLevelData (level);
		GameManager.UnlockNextLevel();

		callback.ShowUnlockedState();
	}

	public void HideState () {
		gameObject.SetActive(false);
	}

	public void OnButtonPress () {
		print ("Locked state has been pressed!");
		callback.LockedStatePressed(remainingSeconds, this);
	}

	public void UnlockImmediately () {
		print ("LEVEL UNLOCKED!");

		GameManager.LevelData level = GameManager.GetLevelData (levelNumber);
		level.plays = 0;
		level.timeStamp = level.unlockedTimeStamp;

		GameManager.SaveLevelData (level);
		GameManager.UnlockNextLevel();
	}

	/// <summary>
	/// 3725 gives 1 : 02 : 05, 125 gives 2 : 05 and 7 gives 7S. A value of -1 or less gives an
	/// empty string because its seconds remainder is negative.
	/// </summary>
	public static string FormatTimeRemaining (float remainingSeconds) {
		string remainingText = string.Empty;
		int hours = (int) remainingSeconds / 3600;
		if (hours > 0) {
			if (hours >= 10) {
				remainingText += hours + " : ";
			} else {
				remainingText += hours + " : ";
			}
		}
		
		int minutes = ((int)remainingSeconds % 3600) / 60;
		if (minutes > 0 || hours > 0) {
			if (minutes >= 10) {
				remainingText += minutes + " : ";
			} else if (hours > 0) {
				remainingText += "0" + minutes + " : ";
			} else {
				remainingText += minutes + " : ";
			}
		}
		
		int seconds = (int)remainingSeconds % 60;
		if (seconds >= 0) {
			if (seconds >= 10) {
				remainingText += seconds + "";
			} else if (minutes > 0 || hours > 0){
				remainingText += "0" + seconds;
			} else {
				remainingText += seconds + "S";
			}
		}
		
		return remainingText;
	}
}
