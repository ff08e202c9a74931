/*
 * Holds a level's targets, set on the scene object, and one completion flag per optional goal;
 * goal widgets set their own flag when met, and IsLevelComplete requires all six.
 */
using UnityEngine;

public class Goals : MonoBehaviour {
	public float timeLimit;
	public int cash;
	public int frontFlips;
	public int backFlips;
	public float wheelieDuration;
	public float stoppieDuration;
	public int perfectLandings;

	[HideInInspector]
	public bool cashComplete, ffComplete, bfComplete, wheelieComplete, stoppieComplete, plComplete;

	[HideInInspector]
	public bool levelHasBeenCompletedBefore;

	void Start () {
		InitializeCompleteIndicators();
		var levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		if(levelData.isComplete) {
			Goals goals = GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ();
			goals.levelHasBeenCompletedBefore = true;
		}
	}

	private void InitializeCompleteIndicators()  {
		// A zero target counts as already met, so IsLevelComplete waits only on the goals the
		// level actually sets; the time limit has no flag.
		if(cash == 0) {
			cashComplete = true;
		}
		if(frontFlips == 0) {
			ffComplete = true;
		}
		if(backFlips == 0) {
			bfComplete = true;
		}
		if(wheelieDuration == 0) {
			wheelieComplete = true;
		}
		if(stoppieDuration == 0) {
			stoppieComplete = true;
		}
		if(perfectLandings == 0) {
			plComplete = true;
		}
	}

	public bool IsLevelComplete() {
		return cashComplete && ffComplete && bfComplete && wheelieComplete && stoppieComplete && plComplete;
	}
}
