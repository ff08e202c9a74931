/*
 * Pause menu button handlers that freeze and unfreeze the game through Time.timeScale,
 * GameStateManager.gameState and the level timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenu : MonoBehaviour {

    public PlayFader fader;
    public TimeLimit timeLimit;
    
	public void OnRestartClicked() {
        // Time.timeScale is global and persists across scene loads, so restart and exit set it
        // back to 1 first.
        Time.timeScale = 1;
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
        GameManager.RestartLevel();
    }

    public void OnExitClicked() {
        StopAllCoroutines();
        Time.timeScale = 1;
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
        fader.Hide(false);
    }

	public void OnPauseClicked() {
		if (GameStateManager.gameState == GameStateManager.GameState.PLAY) {
			GetComponent<Animator> ().SetBool ("Opened", true);
			timeLimit.PauseTimer ();
			// Freezing waits 0.2 s after the menu starts opening; WaitForSeconds counts scaled
			// time, so this wait can only elapse while timeScale is still 1.
			StartCoroutine (PauseDelayed ());
			GameStateManager.gameState = GameStateManager.GameState.PAUSE;
			GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		}
	}

	private IEnumerator PauseDelayed() {
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 0;
	}

	public void OnResumeClicked() {
		// Cancels a pending PauseDelayed, so resuming within 0.2 s of pausing does not freeze time
		// afterwards.
		StopAllCoroutines();
		Time.timeScale = 1;
		GetComponent<Animator> ().SetBool ("Opened", false);
        GameStateManager.gameState = GameStateManager.GameState.PLAY;
		timeLimit.ResumeTimer ();
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
    }

    private void SetAllKinematic(bool isKinematic) {
        Rigidbody2D[] bodies = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
        foreach (Rigidbody2D body in bodies) {
          body.isKinematic = isKinematic;
        }
    }
}
