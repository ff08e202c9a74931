/*
 * A login button that hides itself once Facebook login is in place, either at start or when the
 * login callback reports success; a failed login plays the denied click.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour, FacebookManager.FacebookLoginCallback {

	void Start () {
		if (FacebookManager.instance.IsLoggedIn()) {
			gameObject.SetActive(false);
		}
	}

	public void OnLoginPressed () {
		FacebookManager.instance.FacebookLogin(this);
	}

	public void LoginSuccess () {
		gameObject.SetActive(false);
	}

	public void LoginFailed () {
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
	}
}
