/*
 * Drives one unlocked level button: Initialize fills the number, status text and play count from
 * saved level data and stores the NextLevel callback that a press forwards to.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedState : MonoBehaviour {

	NextLevel callback;

	public GameObject playsIndicator;
	public Text attemptsText;
	public Text highScoreText;
	public Text levelNumberText;

	public void Initialize(NextLevel callback, int levelNumber){
		this.callback = callback;

		levelNumberText.text = levelNumber.ToString ();

		GameManager.LevelData data = GameManager.GetLevelData (levelNumber);

		// A completed level shows its best score; otherwise a played level shows TRY AGAIN, an
		// unplayed level 1 or one after a completed level shows NEW LEVEL, and the rest show
		// UNLOCKED!.
		if (data.isComplete) {
			highScoreText.text = string.Format("+${0:n0}", data.score);
		} else {
			if (levelNumber > 1) {
				GameManager.LevelData lastLevelData = GameManager.GetLevelData (levelNumber-1);
				if (data.plays > 0) {
					highScoreText.text = "TRY AGAIN";
				} else if (lastLevelData.isComplete) {
					highScoreText.text = "NEW LEVEL";
				} else {
					highScoreText.text = "UNLOCKED!";
				}
			} else {
				if (data.plays > 0) {
					highScoreText.text = "TRY AGAIN";
				} else {
					highScoreText.text = "NEW LEVEL";
				}
			}

		}
			
		// The attempts badge is hidden for zero plays and shown with the count otherwise; a
		// negative count leaves it as it was.
		if (data.plays == 0) {
			playsIndicator.SetActive (false);
		} else if (data.plays > 0){
			playsIndicator.SetActive (true);
			attemptsText.text = data.plays.ToString();
		}
	}

	public void ShowState(){
		this.gameObject.SetActive (true);
	}

	public void HideState(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Initialize must run first, since callback is only set there.
	/// </summary>
	public void OnButtonPress(){
		print ("Unlocked state has been pressed!");
		callback.UnlockedStatePressed ();
	}
		
}
