/*
 * Keeps the latest LevelManager as a static instance and maps a level number to its lock timeout
 * in seconds.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager instance;

	void Awake () {
		if (LevelManager.instance != null) {
			// Destroys only the older component, not its GameObject.
			Destroy(LevelManager.instance);
		}

		LevelManager.instance = this;
	}

	public float GetIncompleteLevelTimeOut (int levelNumber) {
		if (levelNumber == 1) {
			return 60;
		}

		if (levelNumber == 2) {
			return 150;
		}

		if (levelNumber == 3) {
			return 300;
		}

		if (levelNumber == 4) {
			return 900;
		}

		if (levelNumber == 5) {
			return 1800;
		}

		if (levelNumber == 6) {
			return 3600;
		}

		// Levels 7 and up, and any number below 1, wait three hours.
		return 10800;
	}

	public static readonly int levelsCreated = 25;
}
