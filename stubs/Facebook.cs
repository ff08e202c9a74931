// Stand-in for the Facebook SDK: a local sign-in. Init marks the SDK initialised; a login once
// initialised signs in this machine's user with the permissions asked for, before Init it fails
// with an error; every app event prints one line with its parameters.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public interface ILoginResult {
		string Error { get; }
	}

	public class AccessToken {
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB {
		class LoginResult : ILoginResult { public string Error { get; set; } }

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
			IsInitialized = true;
			Debug.Log("Facebook: initialised");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("Facebook: app activated"); }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback) {
			var result = new LoginResult();
			if (IsInitialized) {
				AccessToken.CurrentAccessToken = new AccessToken { UserId = Environment.UserName, Permissions = new List<string>(permissions) };
				Debug.Log("Facebook: logged in " + Environment.UserName + " with " + string.Join(", ", permissions));
			} else {
				result.Error = "Facebook SDK is not initialised";
				Debug.Log("Facebook: login failed: " + result.Error);
			}
			if (callback != null) callback(result);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters) {
			Debug.Log("Facebook: event " + logEvent + " " + valueToSum + " " + Params(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters) {
			Debug.Log("Facebook: purchase " + logPurchase + " " + currency + " " + Params(parameters));
		}

		static string Params(Dictionary<string, object> parameters) {
			return parameters == null ? "{}" : "{" + string.Join(", ", parameters) + "}";
		}
	}
}
