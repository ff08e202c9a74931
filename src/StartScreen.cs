/*
 * Runs the "Ready, set, GO!" countdown that comes before play, and switches the game into PLAY
 * when it ends or is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {

    public Color initialColor;
    public Color finalColor;
	public GamePlay gamePlay;

    int countDown = 2;
	public bool ShouldSkipFirst;

	void Awake() {
		// Set in Awake so the state is PLAY_COUNT_DOWN before any Start runs; TimeLimit's timer
		// waits as long as this state holds.
		GameStateManager.gameState = GameStateManager.GameState.PLAY_COUNT_DOWN;
	}

    void Start () {
    }

	public void StartCountDown() {
		GetComponent<CanvasGroup>().alpha = 1;
		if(ShouldSkipFirst) {
			SkipCountDown();
		}
		else {
			StartCoroutine(Initialize());
		}
	}

    IEnumerator Initialize () {
		// A restarted level skips straight to play; Initialize does its work at once and then
		// ends.
		if(!GameManager.isGameRestarted) {
			CountDown ();
		}
		else {
			SkipCountDown();
		}
		yield break;
    }

    public void CountDown() {
        // Each call advances one step: countDown 2 shows "Ready", 1 shows "set", 0 shows "GO!" in
        // finalColor, and the call at -1 hides the screen, reveals the controls and sets PLAY.
        if(countDown >= 0) {
            switch(countDown) {
                case 2:
                    GetComponentInChildren<Text>().text = "Ready";
                    GetComponentInChildren<Text>().color = initialColor;
                    break;
                case 1:
                    GetComponentInChildren<Text>().text = "set";
                    GetComponentInChildren<Text>().color = initialColor;
                    break;
                case 0:
                    GetComponentInChildren<Text>().text = "GO!";
                    GetComponentInChildren<Text>().color = finalColor;
                    break;
            }
            GetComponent<Animator>().SetTrigger("CountDown");
        }
        else {
            GetComponent<Animator>().SetTrigger("Hide");
            gamePlay.RevealControlls();
            GameStateManager.gameState = GameStateManager.GameState.PLAY;
        }
        countDown--;
    }

    public void SkipCountDown() {
        // Setting -1 means any later CountDown call takes the finishing branch instead of showing
        // a word.
        countDown = -1;
        GetComponent<Animator>().SetTrigger("Hide");
        gamePlay.RevealControlls();
        GameStateManager.gameState = GameStateManager.GameState.PLAY;
    }

    public void OnButtonClick() {
        SkipCountDown();
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
    }
}
