/*
 * Counts the level's time limit down on screen once the countdown ends, and shows the game-over
 * screen if time runs out during play. Elapsed time is kept separately for GetTimeInt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeLimit : MonoBehaviour {

    public GameOver gameOver;
    float timeRemaining;
    float timeLimit;
	float timeElapsed;

    // Use this for initialization
    void Start () {
        timeLimit = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().timeLimit;
        timeRemaining = timeLimit;
        SetText();

        // Started by name so PauseTimer can stop it; ResumeTimer restarts it from the top, where
        // the first loop passes straight through once the countdown state is over.
        StartCoroutine("UpdateTimer");
    }

    IEnumerator UpdateTimer() {
        while(GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN) {
            yield return new WaitForEndOfFrame();
        }
        while(timeRemaining > 0 && GameStateManager.gameState == GameStateManager.GameState.PLAY) {
            timeRemaining -= Time.deltaTime;
			timeElapsed += Time.deltaTime;
            SetText();
            yield return new WaitForEndOfFrame();
        }
        // The state is checked again because the loop also ends when play stops for another
        // reason; only running out of time during PLAY sets GAME_OVER.
        if(GameStateManager.gameState == GameStateManager.GameState.PLAY) { //Out of time
            GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;
            gameOver.RevealScreen();
        }
    }

    void SetText () {
        string s = Mathf.Round(timeRemaining * 10).ToString();

        string lhs = s.Substring(0, s.Length - 1).Equals(string.Empty) ? "0" : s.Substring(0, s.Length - 1);
        string rhs = s[s.Length - 1] + "";

        s = lhs + "." + rhs;

        GetComponentInChildren<Text>().text = s;
    }

    public void PauseTimer() {
        StopCoroutine("UpdateTimer");
    }

    public void ResumeTimer() {
        StartCoroutine("UpdateTimer");
    }

	public int GetTimeInt() {
		// Rounds up, so 12.1 s elapsed returns 13.
		return (int)Mathf.Ceil (timeElapsed);
	}
}
