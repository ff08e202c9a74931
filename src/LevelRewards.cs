/*
 * Labels the selected level's reward and pays 300 per level index, so index 4 gives 1200.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRewards : MonoBehaviour {

	public Text rewardText;
	private static readonly int rewardPayout = 300;
	public static bool hasJustCompletedLevel;

	void Start () {
		hasJustCompletedLevel = false;
		GameManager.LevelData level = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		if (level.isComplete) {
			rewardText.text = "EARNED";
		} else {
			rewardText.text = string.Format ("${0:n0}", GetCurrentLevelReward());
		}
	}

	public int GetCurrentLevelReward () {
		return GameManager.selectedLevelIndex * rewardPayout;
	}

	public static int GetReward () {
		// Returns 0 unless the flag has been set to true since Start last cleared it.
		if (hasJustCompletedLevel) {
			return GameManager.selectedLevelIndex * rewardPayout;
		}

		return 0;
	}
}
