/*
 * Fills the level list with one entry per unlocked level, plus the next level if it exists. That
 * level is unlocked at once when timers are turned off, and otherwise shows its remaining wait. A
 * locked entry asks this manager to show the remove-timers dialogue, and RemovedAllTimers then
 * unlocks that waiting entry.
 */
using UnityEngine;

public class LevelListManager : MonoBehaviour {

	public Transform levelList;
	public NextLevel levelPrefab;
	public RemoveTimersDialogue removeTimersDialogue;

	private LockedState waitingLevel;

	void Start () {
		for (int level = 1; level <= GameManager.levelsUnlocked; level++) {
			Instantiate(levelPrefab, levelList).InitializeUnlockedState(this, level);
		}

		int nextLevel = GameManager.levelsUnlocked + 1;
		if (nextLevel <= LevelManager.levelsCreated) {
			if (GameManager.gameManager.IsDontShowTimers()) {
				Instantiate(levelPrefab, levelList).InitializeUnlockedState(this, nextLevel);
			} else {
				Instantiate(levelPrefab, levelList).Initialize(this, nextLevel, LevelManager.instance.GetIncompleteLevelTimeOut(nextLevel));
			}
		}
	}

	public void ShowRemoveTimers (float remainingSeconds, LockedState lockedState) {
		waitingLevel = lockedState;
		removeTimersDialogue.OnShowPressed(this, remainingSeconds);
	}

	public void RemovedAllTimers () {
		// Needs ShowRemoveTimers to have run first, since waitingLevel is set only there.
		waitingLevel.UnlockImmediately();
		waitingLevel.GetComponentInParent<NextLevel>().ShowUnlockedState();
	}
}
