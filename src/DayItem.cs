/*
 * One slot of the daily reward row. It shows exactly one of three state objects and, when the
 * claimable slot is pressed, pays out and records the claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayItem : MonoBehaviour {

	public DayItemState unavailbaleState;
	public DayItemState claimState;
	public DayItemState isClaimedState;

	public int reward;
	private DailyRewardDialogue callback;

	public void Initialize (DailyRewardDialogue callback, int day, bool shouldClaim, bool wasClaimed) {
		this.callback = callback;
		
		unavailbaleState.gameObject.SetActive(false);
		claimState.gameObject.SetActive(false);
		isClaimedState.gameObject.SetActive(false);
		// Claimable takes priority over claimed; a slot that is neither shows the unavailable
		// state.
		if (shouldClaim) {
			claimState.gameObject.SetActive(true);
			claimState.Initialize(day, reward, wasClaimed, shouldClaim);
		} else if (wasClaimed){
			isClaimedState.gameObject.SetActive(true);
			isClaimedState.Initialize(day, reward, wasClaimed, shouldClaim);
		} else {
			unavailbaleState.gameObject.SetActive(true);
			unavailbaleState.Initialize(day, reward, wasClaimed, shouldClaim);
		}
	}

	/// <summary>
	/// callback is assigned by Initialize, so Initialize must run first. Credits the reward, stores
	/// the claim and its time stamp, saves, plays the parent's sound and hides the dialogue.
	/// </summary>
	public void OnButtonPressed () {
		claimState.gameObject.SetActive(false);
		GameManager.instance.GetComponent<GameManager>().AddMoney(reward);
		GameManager.gameManager.SetDailyRewardClaimed();
		GameManager.gameManager.SetClaimedDailyRewardTimeStamp();
		GameManager.SavePreferences();

		transform.parent.GetComponent<AudioSource>().Play();
		callback.OnHidePressed();
	}
}
