/*
 * A rate prompt: rating opens the store page through Settings, records and saves that the game was
 * rated, and hides the prompt; Later only plays a click and hides it.
 */
using UnityEngine;

public class Rate : MonoBehaviour {

	public Settings settings;

	public void RevealScreen () {
		gameObject.SetActive(true);
	}

	public void OnRatePressed () {
		settings.RateApplication();
		GameManager.isGameRated = true;
		GameManager.SavePreferences();
		gameObject.SetActive(false);
	}

	public void OnLaterPressed () {
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
		gameObject.SetActive(false);
	}
}
