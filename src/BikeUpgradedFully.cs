/*
 * Sends an analytics custom event when a bike is fully upgraded, with the bike name and
 * GameManager.levelsUnlocked read at send time, then prints a log line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BikeUpgradedFully: MonoBehaviour {

	private readonly string 
		customEventName = "BikeUpgradedFully",
		eventParameterBikeName = "bike_name",
		eventParameterLevelsUnlocked = "levels_unlocked";

	public static Dictionary<string, object> eventData = new Dictionary<string, object>();

	public void SendCustomEvent(string bikeName){
		// The static dictionary is reused, so it must be emptied before Add.
		eventData.Clear();
		eventData.Add(eventParameterBikeName, bikeName);
		eventData.Add(eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
		Analytics.CustomEvent(customEventName, eventData);
		print ("BikeUpgradedFully.cs: " + bikeName + " upgraded fully at level " + GameManager.levelsUnlocked);
	}
}
