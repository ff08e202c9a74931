/*
 * Base class for store offer dialogues. It handles showing, closing and the fly animations, and
 * leaves the price lookup, the purchase request and the reward to subclasses. Showing displays
 * LOADING, polling once per frame until the store reports it is initialized, and then asks the
 * subclass for the localized price. A completed purchase starts the fly-up exit and then runs the
 * subclass's success handling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public abstract class PromotionDialogue : MonoBehaviour, Purchaser.PurchaserCallbacks {

	public Text priceText;

	private bool isHiding;
	private bool isLastTime;

	public void OnShowPressed () {
		gameObject.SetActive(true);
		StartCoroutine(FetchPrice());
		GetComponent<Animator>().Play("Fly Down");
	}

	public void RevealDialogueLastTime () {
		isLastTime = true;
		OnShowPressed();
	}

	private IEnumerator FetchPrice () {
		priceText.text = "LOADING";
		while (Purchaser.instance.isStoreInitialized == false) {
			print ("Fetching prices, store is not initialized");
			yield return null;
		}
		
		FetchPriceFromTheStore();
	}
	
	protected abstract void FetchPriceFromTheStore();

	public void OnCloseButtonPressed () {
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();

		// The click sound plays even when a close is already under way; the flag only blocks a
		// second hide.
		if (isHiding) {
			return;
		}

		StartCoroutine(DisableDelay());
	}

	private IEnumerator DisableDelay () {
		isHiding = true;
		GetComponent<Animator>().Play("Fly Up");
		yield return new WaitForSecondsRealtime(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
		gameObject.SetActive(false);
		isHiding = false;
	}

	private IEnumerator FlyUp () {
		isHiding = true;
		GetComponent<Animator>().Play("Fly Up");
		yield return new WaitForSecondsRealtime(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
		gameObject.SetActive(false);
		isHiding = false;
	}

	public void OnPurchaseButtonPressed () {
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();

		// Presses made before the store is initialized do nothing except play the click.
		if (Purchaser.instance.isStoreInitialized) {
			HandlePurchaseButtonPress();
		}
	}

	protected abstract void HandlePurchaseButtonPress();
		
	public void OnPurchaseCompleted () {
		// The coroutine runs up to its first wait right away, so the Fly Up animation has already
		// started when HandlePurchaseSuccess runs.
		StartCoroutine(FlyUp());
		HandlePurchaseSuccess();
	}

	protected abstract void HandlePurchaseSuccess();

	public abstract void OnPurchaseFailed();

	/// <summary>
	/// Same formatting as LockedState.FormatTimeRemaining: 59 seconds gives 59 and 600 gives 10 :
	/// 00.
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
