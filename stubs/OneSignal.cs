// Stand-in for the OneSignal push-notification SDK: EndInit gives this device a player id and
// subscribes it; PostNotification checks the payload and keeps it as scheduled (nothing is delivered).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OSNotificationOpenedResult {}

public class OneSignal {
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public class Builder {
		/// <summary>
		/// The handler is dropped and never called, while the SDK calls it when the user opens a
		/// notification.
		/// </summary>
		public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { return this; }

		public void EndInit() {
			state.subscriptionStatus.userId = Guid.NewGuid().ToString();
			state.subscriptionStatus.subscribed = true;
			Debug.Log("OneSignal: player " + state.subscriptionStatus.userId + " subscribed");
		}
	}

	public class OSSubscriptionState {
		public string userId;
		public bool subscribed;
	}

	public class OSPermissionSubscriptionState {
		public OSSubscriptionState subscriptionStatus = new OSSubscriptionState();
	}

	public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;
	public static readonly List<Dictionary<string, object>> scheduled = new List<Dictionary<string, object>>();
	static readonly OSPermissionSubscriptionState state = new OSPermissionSubscriptionState();

	public static Builder StartInit(string appId) {
		Debug.Log("OneSignal: init " + appId);
		return new Builder();
	}

	public static void EnableVibrate(bool enable) {}

	public static OSPermissionSubscriptionState GetPermissionSubscriptionState() { return state; }

	public static void SetSubscription(bool enable) {
		state.subscriptionStatus.subscribed = enable;
		Debug.Log("OneSignal: subscribed " + enable);
	}

	/// <summary>
	/// Never contacts OneSignal's servers, unlike the SDK, which posts the payload to its REST API
	/// and reports that server's answer.
	/// </summary>
	public static void PostNotification(Dictionary<string, object> data, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onFailure) {
		object sendAfter;
		data.TryGetValue("send_after", out sendAfter);
		var contents = data.ContainsKey("contents") ? data["contents"] as Dictionary<string, string> : null;
		var players = data.ContainsKey("include_player_ids") ? data["include_player_ids"] as IEnumerable<string> : null;
		DateTime when = DateTime.UtcNow;
		string userId = state.subscriptionStatus.userId, error = null;
		if (contents == null || contents.Count == 0)
			error = "Notification contents are missing";
		else if (userId == null || players == null || !players.Contains(userId))
			error = "include_player_ids names no known player";
		else if (sendAfter != null && !DateTime.TryParse(sendAfter as string, out when))
			error = "send_after does not parse: " + sendAfter;

		if (error != null) {
			Debug.Log("OneSignal: notification refused: " + error);
			if (onFailure != null) onFailure(new Dictionary<string, object> { { "errors", error } });
			return;
		}
		string id = Guid.NewGuid().ToString();
		scheduled.Add(data);
		Debug.Log("OneSignal: scheduled " + id + " for " + when + " to " + userId + ": " + string.Join(", ", contents.Values));
		if (onSuccess != null) onSuccess(new Dictionary<string, object> { { "id", id }, { "recipients", 1 } });
	}
}
