/*
 * Wraps Unity Ads in one persistent object: the first AdManager to wake initialises ads and
 * survives scene loads, and any later copy destroys its own object. Callers check that a placement
 * is ready, then show it with a callback object, and when the ad closes this manager starts the
 * matching callback coroutine on itself. A rewarded video watched to the end also sets
 * InterstitialAdController.watchedDoubleCoinsVideoAd before its callback starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	public interface AdManagerRewardedVideoCallbacks {
		IEnumerator OnRewardedVideoClosedAndFinished();
		IEnumerator OnRewardedVideoClosedIncompleted();
	}

	public interface AdManagerInterstitialCallbacks {
		IEnumerator OnInterstitialClosed();
	}

	public static AdManager instance;
	public static readonly string placementLevelEnded = "rewardedVideo", placementGarage = "video";

	public string gameId;
	public bool testMode = true;

	void Awake () {
		// Keeps instance on the first copy, so scenes that each hold an AdManager still initialise
		// ads only once.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		Advertisement.Initialize(gameId, testMode);
	}

	public bool IsRewardedVideoLoaded () {
		// Checks the level-end placement only, whichever placement is shown later.
		return Advertisement.IsReady(placementLevelEnded);
	}

	public bool CanShowRewardedVideo (string placement) {
		return Advertisement.IsReady(placement);
	}

	public void ShowRewardedVideo (AdManagerRewardedVideoCallbacks callback, string placement) {
		print ("ADS: Showing rewarded video " + placement);
		Advertisement.Show(placement, new ShowOptions { resultCallback = result => {
			// Skipped and Failed results both take the incompleted path.
			if (result == ShowResult.Finished) {
				InterstitialAdController.watchedDoubleCoinsVideoAd = true;
				StartCoroutine(callback.OnRewardedVideoClosedAndFinished());
			} else {
				StartCoroutine(callback.OnRewardedVideoClosedIncompleted());
			}
		}});
	}

	public bool IsInterstitialLoaded () {
		return Advertisement.IsReady(placementGarage);
	}

	// Any purchase removes all ads, so no interstitial shows once GameManager.dontShowAds is set.
	public bool CanShowInterstitial (string placement) {
		return !GameManager.dontShowAds && Advertisement.IsReady(placement);
	}

	public void ShowInterstitial (AdManagerInterstitialCallbacks callback, string placement) {
		print ("ADS: Showing interstitial " + placement);
		// The close callback starts for every result, whether finished, skipped or failed.
		Advertisement.Show(placement, new ShowOptions { resultCallback = result => StartCoroutine(callback.OnInterstitialClosed()) });
	}
}
