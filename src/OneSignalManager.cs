/*
 * Keeps one persistent OneSignal push-notification handler across scenes and configures the SDK in
 * Start. It can schedule a delayed notification aimed only at this device's own player id. It can
 * also switch the device's push subscription on or off, changing it only when the requested state
 * differs from the current one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class OneSignalManager : MonoBehaviour {

	public static OneSignalManager instance;

	void Awake () {

		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;

		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").HandleNotificationOpened(HandleNotificationOpened).EndInit();

		// Notifications that arrive while the game is in focus are still shown as system
		// notifications.
		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

		OneSignal.EnableVibrate (false);
	}

	private static void HandleNotificationOpened(OSNotificationOpenedResult result) {}

	/// <summary>
	/// Builds a notification payload with an English heading and body, sound fields set to the
	/// string "null" and custom icon names.
	/// </summary>
	public void SendTestNotification(int secondsToDelay) {

		var userId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
		var notification = new Dictionary<string, object>();
		notification["headings"] = new Dictionary<string, string>() {
			{"en", "Next Level Unlocked"},
		};
		notification["contents"] = new Dictionary<string, string>() {
			{"en", "Can you beat this new level?"}
		};

		notification["include_player_ids"] = new List<string> {userId};
		notification["ios_sound"] = "null";
		notification["android_sound"] = "null";

		notification ["small_icon"] = "game_notification_icon";
		notification ["large_icon"] = "game_notification_icon_large";

		// The send time is the current UTC time plus the delay, formatted with the "U" pattern;
		// for example, a delay of 3600 schedules delivery one hour later.
		notification["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(secondsToDelay).ToString("U");
		// Both response handlers are empty, so the caller never learns whether the post succeeded.
		OneSignal.PostNotification (notification, (Dictionary<string, object> responseSuccess) => {}, (Dictionary<string, object> responseFailure) => {});

		print("ONESIGNAL: Sent a test notification.");
	}

	/// <summary>
	/// Reads the current subscription state first, then calls SetSubscription only when that would
	/// change it; otherwise it just prints.
	/// </summary>
	public void ToggleNotifications(bool shouldEnable) {

		if(shouldEnable) {
			
			if(!OneSignal.GetPermissionSubscriptionState().subscriptionStatus.subscribed) {
				OneSignal.SetSubscription(true);
			} else {
				print("Already subscribed to notifications");
			}

		} else {
			if(OneSignal.GetPermissionSubscriptionState().subscriptionStatus.subscribed) {
				OneSignal.SetSubscription(false);
			} else {
				print("Already NOT subscribed to notifications");
			}

		}
	}


}
