/*
 * Controls one level tile that is either locked behind a timer or playable. LevelListManager sets
 * it up through one of the two initializers, and LockedState reports presses and the end of its
 * countdown back here. A press on the unlocked state loads the level with the selected bike.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NextLevel : MonoBehaviour {

	public LockedState lockedState;
	public UnlockedState unlockedState;
	private int levelNumber;
	private LevelListManager listManagerCallback;

	public void InitializeUnlockedState (LevelListManager listManagerCallback, int levelNumber) {
		this.listManagerCallback = listManagerCallback;
		unlockedState.Initialize(this, levelNumber);
		unlockedState.ShowState();
		lockedState.HideState();
		this.levelNumber = levelNumber;
	}

	/// <summary>
	/// levelNumber is stored last, but LockedState only calls ShowUnlockedState after its countdown
	/// coroutine has yielded, and by then the number is set.
	/// </summary>
	public void Initialize (LevelListManager listManagerCallback, int levelNumber, float secondsTimeLimit) {
		this.listManagerCallback = listManagerCallback;
		GameManager.LevelData level = GameManager.GetLevelData (levelNumber);
		// UNLOCK IT - Activate Level According To The Date
		if (level.IsLevelTimeStampUnlocked()) {
			unlockedState.Initialize(this, levelNumber);
			unlockedState.ShowState();
			lockedState.HideState();
		} else {		// LOCK IT - Deactivate Level According To The Date
			unlockedState.HideState();
			lockedState.InitializeAndShow(this, levelNumber, secondsTimeLimit);
		}

		this.levelNumber = levelNumber;
	}

	public void ShowUnlockedState () {
		StartCoroutine (SwitchStatesAnimation());
	}

	private IEnumerator SwitchStatesAnimation () {
		Animator animator = GetComponent<Animator>();
		animator.Play("Hide");
		// Waits for the Hide clip length reported on layer 0 before swapping the states and
		// playing Show.
		yield return new WaitForSecondsRealtime(animator.GetCurrentAnimatorClipInfo(0)[0].clip.length);
		lockedState.HideState();
		unlockedState.Initialize(this, levelNumber);
		unlockedState.ShowState();
		animator.Play("Show");
	}

	public void LockedStatePressed (float remainingSeconds, LockedState callback) {
		print ("Should show the time limit offer!");
		listManagerCallback.ShowRemoveTimers(remainingSeconds, callback);
	}

	public void UnlockedStatePressed () {
		BikeSelectionCamera bikeMenu = GameObject.FindGameObjectWithTag("BikeCamera").GetComponent<BikeSelectionCamera>();
		BikeInformation bikeData = bikeMenu.bikes[bikeMenu.targetIndex].GetComponentInChildren<BikeInformation>();
		// Falls back to bike index 0 when the bike shown in the selection camera is locked;
		// otherwise the stored selected index is used as it is.
		if (!bikeData.bikeData.isUnlocked) {
			GameManager.SetSelectedBikeIndex(0);		// Select The Default Bike if the current bike is locked
		}

		GameManager.selectedBikeGameObject = GameObject.FindGameObjectWithTag("BikeCamera").GetComponent<BikeSelectionCamera>().bikePrefabs[GameManager.selectedBikeIndex];
		GameManager.LoadLevel(levelNumber);
		
		GameObject.FindGameObjectWithTag("MenuFader").GetComponent<MenuFadeInOut> ().HideMenu ();
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
	}
}
