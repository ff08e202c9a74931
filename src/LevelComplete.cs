/*
 * Sends a level-completion analytics event for a first completion: on wake it captures the level
 * number and attempt count from saved data, and on send it reads elapsed time and points from its
 * linked components, skipping levels the Goals object reports as completed before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class LevelComplete : MonoBehaviour {

	public TimeLimit timeLimit;
	public MoneyScore moneyScore;

	private int level_id;
	private int time_elapsed;
	private int points_earned;
	private int attempt_number;

	[HideInInspector]
	public bool shouldSend = true;

	private readonly string customEventName = "LevelComplete";

	private void Awake(){
		GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		level_id = levelData.levelIndex;
		// Stored plays plus one, e.g. 2 earlier plays reports attempt 3.
		attempt_number = levelData.plays + 1;
	}

	public static Dictionary<string, object> eventData = new Dictionary<string, object>();

	public void SendCustomEvent(){
		// The scene needs an object tagged Goals carrying a Goals component.
		Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
		if (goals.levelHasBeenCompletedBefore) {
			return;
		} 
		UpdateValues ();
		eventData.Clear();
		eventData.Add("level_id", level_id);
		eventData.Add("time_elapsed", time_elapsed);
		eventData.Add("points_earned", points_earned);
		eventData.Add("attempt_number", attempt_number);
		Analytics.CustomEvent(customEventName, eventData);
		print ("LevelComplete.cs: Sent analytics");
	}

	private void UpdateValues(){
		time_elapsed = timeLimit.GetTimeInt ();
		points_earned = moneyScore.pointsEarned;
	}
}
