/*
 * Wraps the Facebook SDK in one object that persists across scenes. The first copy starts SDK
 * initialization and later copies destroy themselves. Callers can then ask for sign-in state,
 * start a read-permission login whose outcome goes to a caller-supplied callback, or log analytics
 * events. The purchase, bike and level events each build a parameter dictionary from progress read
 * through GameManager, then hand it to the SDK.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Facebook.Unity;

using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

public class FacebookManager : MonoBehaviour {
	public FacebookLoginCallback loginCallback;
	public static FacebookManager instance;

	/// <summary>
	/// A duplicate is destroyed. Otherwise this object becomes the instance and starts Init if
	/// the SDK is not yet initialized, or else only records an app activation.
	/// </summary>
	void Awake() {

		if(instance != null) {
			Destroy(gameObject);
		} else if(!FB.IsInitialized) {

			instance = this;

			FB.Init(InitCallback, OnHideUnity);
			print("Facebook: Initialization called");

		} else {
			instance = this;
			FB.ActivateApp();
		}

		DontDestroyOnLoad(gameObject);

	}

	/// <summary>
	/// Runs when FB.Init finishes, and logs activation only if the SDK reports itself initialized.
	/// </summary>
	void InitCallback () {

		if (FB.IsInitialized) {

			// Signal an app activation App Event
			FB.ActivateApp();

			print("Facebook: Initialization callback initialized");

		} else {

			Debug.Log("Facebook: Failed to Initialize the Facebook SDK");

		}
	}

	void OnHideUnity (bool isGameShown) {
		if (!isGameShown) {
			print("Facebook: onHide game is not shown");
		} else {
			print("Facebook: onHide game is shown");
		}
	}

	public bool IsInitialized() {
		return FB.IsInitialized;
	}

	public bool IsLoggedIn() {
		return FB.IsLoggedIn;
	}

	/// <summary>
	/// Stores the callback in the shared field so AuthCallback, which the SDK calls later, can
	/// report back. A second call before the first login finishes replaces the stored callback.
	/// </summary>
	public void FacebookLogin(FacebookLoginCallback loginCallback) {
		this.loginCallback = loginCallback;

		List<string> permissions = new List<string>();
		permissions.Add("public_profile");
		permissions.Add("email");
		permissions.Add("user_friends");

		FB.LogInWithReadPermissions(permissions, AuthCallback);

	}

	void AuthCallback (ILoginResult result) {
		// Success is judged by the SDK's current login state, not by the result object, so any
		// outcome that leaves the user logged out, errors included, is reported as a failed login.
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Print current access token's User ID

			Debug.Log(aToken.UserId);

			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions) {

				Debug.Log(perm);
			}

			if(loginCallback != null)
				loginCallback.LoginSuccess();

		} else {

			Debug.Log("User cancelled login");

			if(loginCallback != null)
				loginCallback.LoginFailed();
		}
	}

	public void LogPurchaseEvent(string currencyCode, decimal value, string productName) {

		int levelReached = GameManager.GetMaxLevelUnlocked();

		var parameters = new Dictionary<string, object>();
		parameters.Add("level_reached",  levelReached);
		// Strips the store prefix so only the short product name is sent; names without that
		// prefix pass through unchanged.
		parameters.Add("product_name", productName.Replace("com.ixratia.smashable2.", string.Empty));
		parameters.Add("days_passed", DaysPassedSinceLaunch());

		// The decimal price is narrowed to float for the SDK's purchase call.
		FB.LogPurchase((float)value, currencyCode, parameters);
	}

	/// <summary>
	/// Counts whole days from midnight of the first-launch date to now. For example, a first launch
	/// at 23:00 on one day and a purchase at 01:00 two days later gives 49 hours, so 2. The stored
	/// timestamp must be parseable in the current culture, and Abs keeps the result non-negative.
	/// </summary>
	int DaysPassedSinceLaunch() {

		DateTime firstLaunchDate = DateTime.Parse(GameManager.gameManager.GetFirstLaunchTimeStamp());
		firstLaunchDate = new DateTime(firstLaunchDate.Year, firstLaunchDate.Month, firstLaunchDate.Day, 0, 0, 0);

		TimeSpan ts = DateTime.Now.Subtract (firstLaunchDate);

		return Mathf.Abs(ts.Days);
	}

	public void LogAppEvent() {
		FB.LogAppEvent("app_event_name", 0f, null);
	}

	public void LogBikePurchaseEvent(string bikeName) {

		// Either kind of earlier purchase sets the has_purchased_iap_before flag.
		bool hasPurchasedCashPackOrSpecialOffers = GameManager.gameManager.HasPurchasedCashPack() || GameManager.gameManager.HasPurchasedSpecialOffers();

		int levelReached = GameManager.GetMaxLevelUnlocked();
		var parameters = new Dictionary<string, object>();
		parameters.Add("bike_name",  bikeName);
		parameters.Add("has_purchased_iap_before", hasPurchasedCashPackOrSpecialOffers);
		parameters.Add("level_reached", levelReached);

		FB.LogAppEvent("bike_purchase", 0f, parameters);

	}

	public void LogLevelCompletedEvent(int attempts) {

		// Reports the currently selected level, so it depends on the selection still pointing at
		// the finished level.
		int levelNumber = GameManager.selectedLevelIndex;

		var parameters = new Dictionary<string, object>();
		parameters.Add("level_number",  levelNumber);
		parameters.Add("attempts_taken", attempts);

		FB.LogAppEvent("level_completed", 0f, parameters);

	}




	/// <summary>
	/// Implemented by callers of FacebookLogin; for each login attempt, exactly one of the two
	/// methods is called, and only if a callback was supplied.
	/// </summary>
	public interface FacebookLoginCallback {
		void LoginSuccess();
		void LoginFailed();
	}
}
