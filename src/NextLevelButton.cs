/*
 * Shows this button and the nextLevel object while a later level scene exists; otherwise hides the
 * button.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {

	public GameObject nextLevel;
	public GameObject nextVideo;

	// Use this for initialization
	void Start () {
		if (GameManager.selectedLevelIndex < GameManager.PLAY_SCENES_CREATED) {
			this.gameObject.SetActive (true);
			nextLevel.SetActive (true);
		}
		else {
			this.gameObject.SetActive(false);
		}
	}
}
