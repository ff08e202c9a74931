/*
 * Holds player settings. In the first instance's Awake it optionally wipes all PlayerPrefs, sets
 * the target frame rate to 60 and records the first-launch time once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PreferencesManager : MonoBehaviour {

	public static PreferencesManager preferences;
	public int coins;
	public int gems;


	// Per User Preferences
	[HideInInspector]
	public bool isSoundOn;
	[HideInInspector]
	public bool isMusicOn;
	[HideInInspector]
	public bool isFpsOn;

	public bool clearAllPrefs;

	/// <summary>
	/// PlayerPrefs key under which the first-launch timestamp is stored.
	/// </summary>
	private readonly string FIRST_LAUNCH_TIMESTAMP = "doispofi0-12ikrljgf80jlkda;skdakgopgjksljfi1dakd";

	void Awake() {

		if(preferences == null) {
			preferences = this;

			// Clearing runs before the timestamp check, so enabling clearAllPrefs makes every
			// start count as a first launch.
			if(clearAllPrefs)
				PlayerPrefs.DeleteAll();
			
			LoadPreferences();
			SceneSettingsController();


			if(string.IsNullOrEmpty(GetFirstLaunchTimeStamp())) {
				// An empty value from the getter marks a first launch; the time is stored in the
				// current culture's default DateTime string form.
				SetFirstLaunchTimeStamp (DateTime.Now.ToString());
				print("First Launch Date Time Stamp: " + DateTime.Now.ToString());
			}

		}

	}

	void SceneSettingsController() {
		Application.targetFrameRate = 60;
	}

	void LoadPreferences() {

	}

	void SetFirstLaunchTimeStamp(string timeStamp) {
		PlayerPrefs.SetString (FIRST_LAUNCH_TIMESTAMP, timeStamp);
	}

	string GetFirstLaunchTimeStamp() {
		return PlayerPrefs.GetString (FIRST_LAUNCH_TIMESTAMP, string.Empty);
	}
}
