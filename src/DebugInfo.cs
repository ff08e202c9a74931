/*
 * Fills the attached Text at start with lifetime earnings and the average money per play across
 * all unlocked levels, read from saved level data through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string text = string.Format ("Total Earned: ${0:n0}", GameManager.moneyTotal);
		text += "\n" + GetAverageScorePerLevel ();

		GetComponent<Text> ().text = text;
	}

	private string GetAverageScorePerLevel(){
		int totalPlays = 0;
		float totalMoney = 0;
		for (int i = 1; i <= GameManager.levelsUnlocked; i++) {
			GameManager.LevelData currentLevelData = GameManager.GetLevelData(i);
			totalPlays += currentLevelData.plays;
			totalMoney += currentLevelData.totalMoney;
		}

		// Zero plays yields 0 instead of a division by zero; e.g. 1200 over 3 plays gives 400, and
		// the cast below truncates 400.9 to 400.
		float average = totalPlays == 0 ? 0 : totalMoney / totalPlays;
		return string.Format (
			"Average Income/Play for " + GameManager.levelsUnlocked + " unlocked levels played " + totalPlays + " times total: ${0:n0}", (int)average);
	}

}
