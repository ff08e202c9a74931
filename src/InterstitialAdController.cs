/*
 * Each time this object starts, decides whether to play an interstitial ad after a short lead-in
 * animation. It later plays the Hide animation when the ad closes or the player dismisses it. The
 * static counters persist across scene loads, so the very first Start never shows an ad.
 */
using UnityEngine;
using System.Collections;

public class InterstitialAdController : MonoBehaviour, AdManager.AdManagerInterstitialCallbacks {

	private bool canHideAd;
	public static bool launchedGarageFromPlay;
	public static bool watchedDoubleCoinsVideoAd;
	private bool isShowing;
	private readonly float showDelay = 0.25f;
	private static readonly int minFailedAttempts = 1;
	private static int attemptsCount;

	void Start () {
		
		if (attemptsCount >= minFailedAttempts) {
			print ("INTERSTITIAL: Passed min failed attempts.");
			if (launchedGarageFromPlay) {
				if (AdManager.instance.IsInterstitialLoaded ()) {
					if (!watchedDoubleCoinsVideoAd) {
						print ("INTERSTITIAL: Loaded & Didn't watch double coins");
						if (AdManager.instance.CanShowInterstitial (AdManager.placementGarage)) {
							print ("INTERSTITIAL: About to show because we can");
							StartCoroutine (ShowWithDelay(AdManager.placementGarage));
						} else {
							print ("INTERSTITIAL: Couldn't show the ad because the canShow didn't allow");
						}
					}
				}
			} 
		} else {
			print ("INTERSTITIAL: Did not pass min failed attempts count: " + attemptsCount);
		}
		attemptsCount++;

		// Resets the flags for the next Start, so unless other code changes them, the launch check
		// passes on every later Start.
		launchedGarageFromPlay = true;
		watchedDoubleCoinsVideoAd = false;
	}

	IEnumerator ShowWithDelay (string placement) {
		canHideAd = false;
		isShowing = true;
		yield return new WaitForSecondsRealtime(showDelay);
		GetComponent<Animator>().Play("Show");
		yield return new WaitForSecondsRealtime(0.65f);
		print ("Showing interstitial");
		AdManager.instance.ShowInterstitial(this, placement);

		float accum = 0f;
		float minAdDuration = 1f;
		// Counts frames rather than time. About 61 frames of 1/60 must pass before the player may
		// hide the overlay, which is one second at 60 fps but two at 30 fps.
		while (accum <= minAdDuration) {
			accum += 0.016666668f;
			yield return null;
		}

		canHideAd = true;
	}

	public IEnumerator OnInterstitialClosed () {
		
		// Does nothing when ShowWithDelay has not started an ad.
		if (isShowing == false) {
			yield return null;
			yield break;
		}

		isShowing = false;
		canHideAd = false;
		yield return new WaitForSecondsRealtime(0.25f);
		GetComponent<Animator>().Play("Hide");
		print ("Interstitial has been closed");
		yield return null;
	}

	public void OnHidePressed () {
		if (canHideAd && isShowing) {
			GetComponent<Animator>().Play("Hide");
			isShowing = false;
			canHideAd = false;
		}
	}
}
