/*
 * Reports a bike purchase to Unity Analytics as a custom event carrying the bike name and the
 * current unlocked-level count, then prints a log line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BikePurchasePerformed: MonoBehaviour {

	private readonly string 
		customEventName = "BikePurchasePerformed",
		eventParameterBikeName = "bike_name",
		eventParameterLevelsUnlocked = "levels_unlocked";

	public static Dictionary<string, object> eventData = new Dictionary<string, object>();

	public void SendCustomEvent(string bikeName){
		// Clearing first is required because Add throws on a key left over from the previous send.
		eventData.Clear();
		eventData.Add(eventParameterBikeName, bikeName);
		eventData.Add(eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
		Analytics.CustomEvent(customEventName, eventData);
		print ("InAppPurchasePerformed.cs: Purchased " + bikeName + " bike at level " + GameManager.levelsUnlocked);
	}
}
