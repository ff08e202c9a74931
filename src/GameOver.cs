/*
 * Shows the end-of-run screen and settles the run's earnings. RevealGameOverScreen waits
 * screenRevealDelay, then RevealScreen decides whether to offer the double-cash button and shows
 * the panel. It also updates the best-score label, counts a crash toward quests and saves the
 * score, while a coroutine freezes all physics bodies after gameStopDelay. The rewarded-video
 * callback pays the run's points a second time.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour, AdManager.AdManagerRewardedVideoCallbacks {

	public GameObject doubleCashButton;
	public float screenRevealDelay;
    public float gameStopDelay;
	public MoneyCounter moneyCounter;
    public PlayFader fader;

	private bool isOpened;
    
    public void RevealGameOverScreen() {
		print("Reveal game over screen called");

        StartCoroutine(RevealScreenDelayed());
    }
	
	
	private IEnumerator RevealScreenDelayed() {
		yield return new WaitForSeconds(screenRevealDelay);

		RevealScreen();
	}
    
	
	public void OnExitClicked() {
        GameObject sfx = GameObject.FindGameObjectWithTag("Canvas");
		AudioSource soundPlayer = sfx.GetComponent<AudioSource>();
		
		soundPlayer.Play();

		fader.Hide(false);
	}
	
	
	public void OnRestartClicked() {
        GameObject sfx = GameObject.FindGameObjectWithTag("Canvas");
		AudioSource soundPlayer = sfx.GetComponent<AudioSource>();
		
		soundPlayer.Play();

		GameManager.RestartLevel();
	}

	
	public void RevealScreen() {		
		// Runs under 500 points never offer doubling; otherwise the button is hidden unless an ad
		// is loaded and allowed for the level-ended placement.
		if (moneyCounter.moneyScore.pointsEarned < 500) {
			doubleCashButton.gameObject.SetActive(false);
		} else {
			if (!AdManager.instance.IsRewardedVideoLoaded() || !AdManager.instance.CanShowRewardedVideo(AdManager.placementLevelEnded)) {
				doubleCashButton.gameObject.SetActive(false);
			}
		}

        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

		// Activating before StartCoroutine matters, because Unity cannot start a coroutine on an
		// inactive object.
		gameObject.SetActive(true);

        GetComponent<Animator>().SetBool("Opened", true);
        
		StartCoroutine(SetAllKinematic());

		// Called before SaveScore, so the label compares against the previously stored best.
		GetComponentInChildren<BestScore>().DetermineBestScore(moneyCounter.moneyScore.pointsEarned);

		GameManager.gameManager.IncrementCurrentQuestCount(QuestItem.QuestType.CRASH.ToString(), 1);
		SaveScore();
	}
	
	
	/// <summary>
	/// Counts the play, lets LevelData keep the higher score, saves it, and adds the run's points
	/// to the player's money.
	/// </summary>
	private void SaveScore() {
		moneyCounter.Initialize(moneyCounter.moneyScore.pointsEarned);
		
		GameManager.LevelData level = GameManager.GetLevelData(GameManager.selectedLevelIndex);

		level.plays++;

		level.UpdateHighScore(moneyCounter.moneyScore.pointsEarned);
		GameManager.SaveLevelData(level);
		
		GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
	}


    private IEnumerator SetAllKinematic() {
        yield return new WaitForSeconds(gameStopDelay);

        // Making every body kinematic stops the simulation from moving the scene once the screen
        // is up.
        Rigidbody2D[] bodies = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
        
		foreach (Rigidbody2D body in bodies) {
            body.isKinematic = true;
        }

		moneyCounter.StopCounting();
    }

	public void DoubleCashPressed () {
		// Availability is checked again when the button is pressed, not only when the screen
		// opened.
		if (AdManager.instance.IsRewardedVideoLoaded()) {
			print ("VIDEO AD: Video has been loaded.");
			if (AdManager.instance.CanShowRewardedVideo (AdManager.placementLevelEnded)) {
				print ("VIDEO AD: Can show a rewarded video now.");
				AdManager.instance.ShowRewardedVideo (this, AdManager.placementLevelEnded);
			} else {
				print ("VIDEO AD: Can't show the video at the moment....");
			}
		} else {
			print ("VIDEO AD: Video has not been loaded yet.");
		}
	}

	public IEnumerator OnRewardedVideoClosedAndFinished() {
		// Adds the same amount SaveScore already added, so the player receives twice the run's
		// points.
		GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
		moneyCounter.CoinsDoubled();
		this.doubleCashButton.gameObject.SetActive(false);
		yield return null;
	}
	
	public IEnumerator OnRewardedVideoClosedIncompleted() {
		yield return null;
	}
}
