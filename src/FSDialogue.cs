/*
 * Runs a time-limited purchase offer on top of PromotionDialogue. The offer lasts 72 hours from a
 * time stamp that is stored in GameManager the first time the remaining time is asked for. Once
 * the window runs out or the offer is bought, the stamp is replaced by a fixed tag, which makes
 * every later time query return -1. An SPOManager indicator polls the remaining time through the
 * TimerIndicator interface and opens the dialogue, after which a one-second realtime countdown
 * fills the timer label.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class FSDialogue : PromotionDialogue, SPOIndicator.TimerIndicator {

	public Text timeRemainig;

	private SPOManager managerCallback;
	public readonly float secondsTimeLimit = 259200f;		//72h

	private readonly string hasBeenShownTag = "has_been_shown";
	private readonly int bonusPayout = 1000000;

	public void OnCloseButtonPressed () {
		GameManager.gameManager.SetFSHasSeen(true);
		base.OnCloseButtonPressed();
	}

	public void OnShowPressed (SPOManager managerCallback) {
		OnShowPressed();

		this.managerCallback = managerCallback;
		print ("SD: OnShowPressed called.");
		StopCoroutine(CountDownTimer());
		StartCoroutine (CountDownTimer ());
	}

	private IEnumerator CountDownTimer () {
		float remainingSeconds = GetTimeRemaining();
		print("SD: Dialogue seconds remaining: " + remainingSeconds);
		// Decrements before drawing, so 7200 seconds first shows as 1 : 59 : 59.
		while (remainingSeconds > 0) {
			remainingSeconds--;
			timeRemainig.text = FormatTimeRemaining(remainingSeconds);
			yield return new WaitForSecondsRealtime(1f);
		}

		remainingSeconds = 0;
		this.timeRemainig.text = "LAST CHANCE";
		
		GameManager.gameManager.SetFSTimeStamp(hasBeenShownTag);
	}

	/// <summary>
	/// Side effect: an empty stamp is written here, so the first call from any caller starts the
	/// 72-hour clock. Example: a stamp 70 hours old gives 259200 - 252000 = 7200 seconds. Taking
	/// the absolute value means a stamp in the future also counts as elapsed time.
	/// </summary>
	private float GetTimeRemaining () {
		string string_timeStamp = string.Empty;

		if (string.IsNullOrEmpty(GameManager.gameManager.GetFSTimeStamp())) {
			GameManager.gameManager.SetFSTimeStamp(System.DateTime.Now.ToString());
			string_timeStamp = System.DateTime.Now.ToString();
			print ("SD: Stamp was null, set it up");
		} else {
			string_timeStamp = GameManager.gameManager.GetFSTimeStamp();
			if (string_timeStamp.Equals(hasBeenShownTag)) {
				// hasBeenShownTag tag with remaining set to -1
				return -1;
			}
			print ("SD: Stamp was set up at: " + string_timeStamp);
			print ("SD: Stamp was set up now: " + System.DateTime.Now.ToString());
		}

		System.DateTime timeStamp = System.DateTime.Parse(string_timeStamp);
		System.TimeSpan elapsedTimeSpan = System.DateTime.Now.Subtract(timeStamp);
		print("SD: Elaped time: " + elapsedTimeSpan.ToString());
		float secondsElapsed = Mathf.Abs((float) elapsedTimeSpan.TotalSeconds);
		return secondsTimeLimit - secondsElapsed;
	}

	protected override void FetchPriceFromTheStore () {
		priceText.text = Purchaser.instance.GetFSLocalizedPrice();
	}

	protected override void HandlePurchaseButtonPress () {
		print("FS: Purchase button pressed!");
		Purchaser.instance.BuyFS(this);
	}
		
	/// <summary>
	/// Uses managerCallback, which only the two show paths assign.
	/// </summary>
	protected override void HandlePurchaseSuccess () {
		print("FS: Purchase success!");
		GameManager.dontShowAds = true;

		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(bonusPayout);
		GameManager.gameManager.SetFSTimeStamp(hasBeenShownTag);
		GameManager.gameManager.SetHasPurchasedSpecialOffers();
		GameManager.SavePreferences();

		managerCallback.fsIndicator.Hide();
		managerCallback.GetComponent<AudioSource>().Play();
	}

	public override void OnPurchaseFailed () {
		print ("Purchase failed!");
	}

	public bool HasBeenShown () {
		if (GameManager.gameManager.GetFSTimeStamp().Equals(hasBeenShownTag)) {
			print ("FS: Has been shown already.");
			return true;
		}

		return false;
	}

	/// <summary>
	/// Also true for the tag's -1, so a bought or expired offer counts as over.
	/// </summary>
	public bool ShouldShowLastTime () {
		float remainingSeconds = GetTimeRemaining();
		if (remainingSeconds <= 0) {
			return true;
		}

		return false;
	}

	public float OnIndicatorGetTimeRemaining () {
		return GetTimeRemaining();
	}

	public void OnIndicatorTimeExpired () {
		GameManager.gameManager.SetFSHasSeen(false);
	}

	public void OnIndicatorButtonPressed (SPOManager managerCallback) {
		this.managerCallback = managerCallback;
		OnShowPressed(managerCallback);
	}
}
