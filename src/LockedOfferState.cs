/*
 * Toggles its own GameObject for a level tile and keeps the owning NextLevel reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedOfferState : MonoBehaviour {

	NextLevel callback;

	public void Initialize (NextLevel callback) {
		this.callback = callback;
	}

	public void ShowState () {
		this.gameObject.SetActive (true);
	}

	public void HideState () {
		this.gameObject.SetActive (false);
	}
}
