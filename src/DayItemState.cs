/*
 * Fills a reward slot's two labels: CLAIMED or the reward as money (1500 shows as $1,500 under an
 * English culture), and CLAIM or DAY n.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayItemState : MonoBehaviour {

	public Text dayText;
	public Text rewardText;

	public void Initialize (int day, int reward, bool isClaimed, bool shouldClaim) {
		if (isClaimed) {
			rewardText.text = "CLAIMED";
		} else {
			rewardText.text = string.Format ("${0:n0}", reward);
		}

		if (shouldClaim) {
			dayText.text = "CLAIM";
		} else {
			dayText.text = "DAY " + day;
		}

	}
}
