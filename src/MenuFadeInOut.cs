using UnityEngine;

public class MenuFadeInOut : MonoBehaviour {

	void Start () {
		GetComponent<Animator>().SetTrigger("Reveal");
		SPOManager.instance.GarageScreenShown();
	}

	public void HideMenu () {
		GetComponent<Animator>().SetTrigger("Hide");
	}

	// Animation event at the end of "Hide"
	public void Hidden () {
		GameManager.ReadyToLoadLevel();
	}
}
