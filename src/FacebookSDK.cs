using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;

public class FacebookSDK : MonoBehaviour {
	void Awake() {
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	private void InitCallback() {
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} 
		else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	public void LoginWithFacebook(){
		
		if (!FB.IsLoggedIn) {

			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");

			FB.LogInWithReadPermissions (permissions, AuthCallback);

		}

	}

	private void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			Debug.Log (aToken.UserId);
			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log (perm);
			}
		} else {
			Debug.Log ("User cancelled login");
		}
	}

}
