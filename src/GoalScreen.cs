/*
 * Shows a level's objective list before play and then hands control to the start screen's
 * countdown. Start either hides the panel and starts the countdown at once (when skipping,
 * restarting, or replaying a completed level) or shows it and fills the entries from the scene's
 * tagged Goals object. InitializeObjectives shows each entry with a positive target, hides the
 * rest, and passes the count of shown entries to AdjustLayout. On the shown path the countdown
 * begins only when OnClickListener runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GoalScreen : MonoBehaviour {

	public ObjectiveItem timeLimit;
	public ObjectiveItem moneyGoal;
	public ObjectiveItem backFlipGoal;
	public ObjectiveItem frontFlipGoal;
	public ObjectiveItem wheelieGoal;
	public ObjectiveItem stoppieGoal;
	public ObjectiveItem perfectLandingGoal;

	public StartScreen startScreen;
	public Text titleText;

	public bool shouldSkip;

	void Start() {
		// Hiding uses the CanvasGroup: zero alpha plus no raycasts and no interaction, so the
		// invisible panel cannot catch taps meant for the controls behind it.
		if (shouldSkip) {
			GetComponent<CanvasGroup> ().blocksRaycasts = false;
			GetComponent<CanvasGroup> ().interactable = false;
			GetComponent<CanvasGroup> ().alpha = 0f;
			startScreen.StartCountDown ();
		}
		else {
			// The title shows the selected index as is, e.g. index 4 gives "LEVEL 4".
			titleText.text = "LEVEL " + GameManager.selectedLevelIndex;
			var levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);

			if (GameManager.isGameRestarted || levelData.isComplete) {
				GetComponent<CanvasGroup> ().blocksRaycasts = false;
				GetComponent<CanvasGroup> ().interactable = false;
				GetComponent<CanvasGroup> ().alpha = 0f;
				startScreen.StartCountDown ();
			} else {
				GetComponent<CanvasGroup> ().alpha = 1f;
				InitializeObjectives ();
			}
		}
	}

	private void InitializeObjectives() {
		// Starts at seven, the time limit plus six optional goals; each goal whose target is zero
		// or negative subtracts one.
		int numberOfGoals = 7;

		Goals goals = GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ();

		// The time limit entry is shown with no check on its value.
		timeLimit.gameObject.SetActive (true);
		timeLimit.GetComponent<ObjectiveItem>().InitializeTimable (goals.timeLimit);

		if (goals.cash > 0) {
			moneyGoal.gameObject.SetActive(true);
			moneyGoal.GetComponent<ObjectiveItem>().InitializeMoney (goals.cash);
		}
		else {
			numberOfGoals--;
			moneyGoal.gameObject.SetActive(false);
		}
		if (goals.frontFlips > 0) {
			frontFlipGoal.gameObject.SetActive(true);
			frontFlipGoal.GetComponent<ObjectiveItem>().InitializeRepeatable (goals.frontFlips);
		}
		else {
			numberOfGoals--;
			frontFlipGoal.gameObject.SetActive(false);
		}
		if (goals.backFlips > 0) {
			backFlipGoal.gameObject.SetActive(true);
			backFlipGoal.GetComponent<ObjectiveItem> ().InitializeRepeatable (goals.backFlips);
		}
		else {
			numberOfGoals--;
			backFlipGoal.gameObject.SetActive(false);
		}
		if (goals.wheelieDuration > 0) {
			wheelieGoal.gameObject.SetActive(true);
			wheelieGoal.GetComponent<ObjectiveItem>().InitializeTimable (goals.wheelieDuration);
		}
		else {
			numberOfGoals--;
			wheelieGoal.gameObject.SetActive(false);
		}
		if (goals.stoppieDuration > 0) {
			stoppieGoal.gameObject.SetActive(true);
			stoppieGoal.GetComponent<ObjectiveItem>().InitializeTimable (goals.stoppieDuration);
		}
		else {
			numberOfGoals--;
			stoppieGoal.gameObject.SetActive(false);
		}
		if (goals.perfectLandings > 0) {
			perfectLandingGoal.gameObject.SetActive(true);
			perfectLandingGoal.GetComponent<ObjectiveItem>().InitializeRepeatable (goals.perfectLandings);
		}
		else {
			numberOfGoals--;
			perfectLandingGoal.gameObject.SetActive(false);
		}

		AdjustLayout (numberOfGoals);
	}

	private void AdjustLayout(int numGoals) {
		// Only a list of exactly six entries, with one optional goal missing, is respaced; any
		// other count keeps the scene layout.
		if(numGoals != 6) {
			return;
		}
		VerticalLayoutGroup layout = GetComponentInChildren<VerticalLayoutGroup>();
		var pos = layout.transform.localPosition;
		layout.spacing = 20;
		// Subtracting -35 raises the layout by 35 local units.
		pos.y -= -35;
		layout.transform.localPosition = pos;
	}

	public void OnClickListener() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		// Input is turned off first so the panel takes no further clicks; alpha is also zeroed
		// directly, alongside the Hide trigger.
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		GetComponent<CanvasGroup> ().interactable = false;
		GetComponent<Animator>().SetTrigger ("Hide");
		startScreen.StartCountDown ();
		GetComponent<CanvasGroup> ().alpha = 0f;
	}

	private IEnumerator AlphaZero() {
		yield return new WaitForSeconds (0.1f);
		this.GetComponent<CanvasGroup> ().alpha = 0f;
	}
}
