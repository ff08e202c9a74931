/*
 * Shows a quest's reward button in one of three looks and forwards a press to its QuestItem only
 * while the reward is claimable.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour {

	public Text rewardText;
	public Text titleText;
	public GameObject completedState;

	private QuestItem callback;
	private int rewardAmount;
	private bool shouldClaim;
	private bool isFinished;

	public void Initialize (QuestItem callback, int rewardAmount, bool shouldClaim, bool isFinished) {
		this.callback = callback;
		this.rewardAmount = rewardAmount;
		this.shouldClaim = shouldClaim;
		this.isFinished = isFinished;

		// Claimable wins over finished. Only the claimable look keeps the button interactable and
		// shows completedState.
		if (shouldClaim) {
			GetComponent<Button>().interactable = true;
			SetShouldClaim();
		} else if (isFinished) {
			GetComponent<Button>().interactable = false;
			SetFinished();
		} else {
			GetComponent<Button>().interactable = false;
			SetIncomplete();
		}
	}

	private void SetIncomplete () {
		titleText.text = "REWARD:";
		rewardText.text = string.Format("${0:n0}", rewardAmount);
		completedState.SetActive(false);
	}

	private void SetShouldClaim () {
		titleText.text = "REWARD:";
		rewardText.text = string.Format("${0:n0}", rewardAmount);
		completedState.SetActive(true);
	}

	private void SetFinished () {
		titleText.text = "QUEST:";
		rewardText.text = "FINISHED";
		completedState.SetActive(false);
	}

	public void OnButtonPressed () {
		if (shouldClaim) {
			callback.OnButtonPressed();
		}
	}
}
