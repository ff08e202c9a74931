using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public Image closeTouchArea;
    public Rate rateScreen;
    [Tooltip("Rate after certain level (inclusive)")]
    public int rateAfterLevel;

    private void Awake() {
        if(GameManager.levelsUnlocked >= rateAfterLevel && !GameManager.isJustLoaded && !GameManager.isGameRated) {
            rateScreen.RevealScreen();
        }
    }

    public void LaunchWebsite(string url) 
    {
        Application.OpenURL(url);
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }
    public void RateApplication() {
        Application.OpenURL("market://details?id=com.ixratia.smashable2");
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void ResetSettings() {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ResetSavedSettings();
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        GameManager.ExitLevel();
    }

    public void AddCash(int amount) {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(amount);
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void CloseSettings() {
        GetComponent<Animator>().SetBool("Opened", false);
        closeTouchArea.raycastTarget = false;
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
	}

	public void OpenSettings() {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        GetComponent<Animator>().SetBool("Opened", true);
        closeTouchArea.raycastTarget = true;
    }
}
