/*
 * Drives a full-screen fade: it reveals the level on start unless the game is restarting, and
 * after Hide, Hidden moves either to the next level or out of the level.
 */
using UnityEngine;

public class PlayFader : MonoBehaviour {

    bool isShowing;
    bool isNewLevel;
    // Use this for initialization
    void Start () {
        isShowing = true;
        if(!GameManager.isGameRestarted) {
            GetComponent<Animator>().SetTrigger("Reveal");
        }
    }
    
    public void Hide(bool launchNewLevel) {
        isNewLevel = launchNewLevel;
        isShowing = false;
        GetComponent<Animator>().SetTrigger("Hide");
        if(launchNewLevel) {
        }
    }

    public void Hidden() {
        // Hidden does nothing until Hide has been called, since Start sets isShowing to true.
        if(!isShowing) {
            if(isNewLevel) {
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().LoadNextLevel();
            }
            else {
                GameManager.ExitLevel();
            }
        }
    }
}
