/*
 * Slides the garage camera along x to the bike at targetIndex every frame, and steps that index
 * with the next and previous buttons. Only an unlocked bike becomes the saved selection, and the
 * upgrade panel and buy button refresh after every step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BikeSelectionCamera : MonoBehaviour {

	public List<GameObject> bikes;
	public GameObject[] bikePrefabs;
	public UpgradeManager upgradeManager;
	public BuyBike buyBike;

	[HideInInspector]
	public int targetIndex;

	void Awake () {
		// Starts on the saved selection; the index must lie within bikes, since Update indexes the
		// list directly.
		targetIndex = GameManager.selectedBikeIndex;
	}

	void Update () {
		Vector3 position = transform.position;
		position.x = bikes[targetIndex].transform.position.x;
		transform.position = position;
	}

	public void OnNextPressed () {
		TargetBike(targetIndex + 1);
	}

	public void OnPreviousPressed () {
		TargetBike(targetIndex - 1);
	}

	private void TargetBike (int index) {
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
		// Clamping makes Next on the last bike and Previous on the first reselect that bike
		// instead of wrapping.
		targetIndex = Mathf.Clamp(index, 0, bikes.Count - 1);
		if (bikes[targetIndex].GetComponentInChildren<BikeInformation>().bikeData.isUnlocked) {
			GameManager.SetSelectedBikeIndex(targetIndex);
		}
		upgradeManager.ResetSelectedUpgrades();
		upgradeManager.UpdateUpgradeInformation();
		buyBike.UpdateBikes();
	}
}
