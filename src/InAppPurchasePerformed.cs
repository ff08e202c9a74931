/*
 * Sends an analytics custom event for an in-app purchase carrying only the current unlocked-level
 * count, then prints a log line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class InAppPurchasePerformed: MonoBehaviour {

	private readonly string 
		customEventName = "InAppPurchasePerformed",
		eventParameterLevelsUnlocked = "levels_unlocked";

	public static Dictionary<string, object> eventData = new Dictionary<string, object>();

	public void SendCustomEvent(){
		// Emptying first lets Add reuse the static dictionary without a duplicate-key exception.
		eventData.Clear();
		eventData.Add(eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
		Analytics.CustomEvent(customEventName, eventData);
		print ("InAppPurchasePerformed.cs: Purchase performed at level " + GameManager.levelsUnlocked);
	}
}
