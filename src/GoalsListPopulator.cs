/*
 * Fills a goal list for the selected level from the scene's tagged Goals object. For an unfinished
 * level, each goal widget whose target is positive is activated and given its target, while
 * widgets for zero targets are left as the scene has them. For a completed level, only the
 * completedGoals object is switched on.
 */
using UnityEngine;

public class GoalsListPopulator : MonoBehaviour {
	public GameObject moneyGoal;
	public GameObject backFlipGoal;
	public GameObject frontFlipGoal;
	public GameObject wheelieGoal;
	public GameObject stoppieGoal;
	public GameObject perfectLandingGoal;

	public GameObject completedGoals;

	void Start () {
		var levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);
		if (!levelData.isComplete) {
			ActivateSetGoals();
		}
		else {
			completedGoals.SetActive (true);
		}
	}

	private void ActivateSetGoals() {
		Goals goals = GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ();
		if (goals.cash > 0) {
			moneyGoal.SetActive (true);
			moneyGoal.GetComponent<MoneyGoal> ().InitializeGoal (goals.cash);
		}
		if (goals.frontFlips > 0) {
			frontFlipGoal.SetActive (true);
			frontFlipGoal.GetComponent<FrontFlipGoal> ().InitializeGoal (goals.frontFlips);
		}
		if (goals.backFlips > 0) {
			backFlipGoal.SetActive (true);
			backFlipGoal.GetComponent<BackFlipGoal> ().InitializeGoal (goals.backFlips);
		}
		// Wheelie and stoppie targets are seconds passed as floats; the other goals pass counts or
		// cash as ints.
		if (goals.wheelieDuration > 0) {
			wheelieGoal.SetActive (true);
			wheelieGoal.GetComponent<WheelieGoal> ().InitializeGoal (goals.wheelieDuration);
		}
		if (goals.stoppieDuration > 0) {
			stoppieGoal.SetActive (true);
			stoppieGoal.GetComponent<StoppieGoal> ().InitializeGoal (goals.stoppieDuration);
		}
		if (goals.perfectLandings > 0) {
			perfectLandingGoal.SetActive (true);
			perfectLandingGoal.GetComponent<PerfectLandingGoal> ().InitializeGoal (goals.perfectLandings);
		}
	}
}
