// Stand-in for the Unity Ads SDK: every placement is ready once initialised; Show prints the
// placement and reports the ad as watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) {
			initialized = true;
			Debug.Log("Ads: initialised " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId) { return initialized; }

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Ads: showing " + placementId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
