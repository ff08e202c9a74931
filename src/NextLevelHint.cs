/*
 * Shows how many more plays of the current level unlock the next one, or an unlocked icon once
 * that count is reached. Hides itself when the next level is already open or the count has run
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelHint : MonoBehaviour {

	public static readonly int minTimesPlayed = 1;
	public static readonly int unlockAfterPlays = 3;
	public Sprite unlockedSprite;

	bool shouldShow;

	// Use this for initialization
	void Start () {
		if(GameManager.levelsUnlocked > GameManager.selectedLevelIndex) {
			shouldShow = false;
			print("next level is unlocked already ");
		}
		else {
			var levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex); 

			// The current run is counted: plays 0 gives timesPlayed 1 and timesLeft 2, shown as
			// "2"; plays 2 gives timesLeft 0 and the unlocked sprite; plays 3 or more gives a
			// negative value and the hint is hidden.
			int timesPlayed = levelData.plays + 1;

			if(timesPlayed >= minTimesPlayed) {
				int timesLeft = unlockAfterPlays - (timesPlayed );

				if (timesLeft == 0) {
					shouldShow = true;
					GetComponent<Image>().sprite = unlockedSprite;
					GetComponentInChildren<Text>().gameObject.SetActive(false);
					print("Unlock next level");
				}
				else if( timesLeft > 0) {
					GetComponentInChildren<Text>().text = timesLeft +"";
					shouldShow = true;
					print("levels unlocked " + GameManager.levelsUnlocked + " times left to play " + timesLeft + " plays " + levelData.plays);
				}
				else {
					shouldShow = false;
					print("Times left to play is less than 0");
				}
			}
			else {
				shouldShow = false;
				print("not played enough to show");
			}
		}
		ShowHint ();
	}

	public void ShowHint() {
		if (shouldShow) {
			this.gameObject.SetActive (true);
			print ("Should hide hint");
		} else {
			this.gameObject.SetActive (false);
			print ("Should show hint");
		}
	}
}
