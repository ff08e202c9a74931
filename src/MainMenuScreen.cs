/*
 * Starts the daily reward check when the menu starts and sends a test push notification on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : MonoBehaviour {
	
	public DailyRewardDialogue dailyRewardDialogue;

	void Start () {
		dailyRewardDialogue.Initialize();
	}

	public void OnNotificationTest () {
		OneSignalManager.instance.SendTestNotification(1);
	}
}
