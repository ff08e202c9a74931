/*
 * Shows the price and buy button for the bike the selection camera points at, and buys it. With
 * too little money it plays the denied sound and opens the cash shop; otherwise it deducts the
 * price, unlocks, saves and selects the bike, reports the purchase to analytics and Facebook, and
 * refreshes the price display and upgrade panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBike : MonoBehaviour {

	public BikeSelectionCamera bikeCamera;
	public GameObject buyButton;
	public Text priceText;
	public Shop cashShop;

	void Start () {
		UpdateBikes();
	}

	public void UpdateBikes () {
		BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
		priceText.text = string.Format("${0:n0}", info.bikeData.price);
		// The buy button appears only for locked bikes.
		buyButton.SetActive(!info.bikeData.isUnlocked);
	}

	public void OnBuyPressed () {
		BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
		MainMenuAudioManager menuAudio = GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>();
		// Equal money is enough: a price of 500 with 500 money buys the bike and leaves 0.
		if (info.bikeData.price > GameManager.money) {
			menuAudio.PlayDeniedButtonClick();
			cashShop.Open();
			return;
		}
		menuAudio.PlayButtonClick();

		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SubtractMoney(info.bikeData.price);
		// The bike is unlocked before saving, so the stored record holds the change.
		info.bikeData.isUnlocked = true;
		GameManager.gameManager.SaveBikeData(info.bikeData);
		GameManager.SetSelectedBikeIndex(bikeCamera.targetIndex);
		print("Bike purchased: " + info.bikeName);

		GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<BikePurchasePerformed>().SendCustomEvent(info.bikeName);
		FacebookManager.instance.LogBikePurchaseEvent(info.bikeName);

		UpdateBikes();
		bikeCamera.upgradeManager.UpdateUpgradeInformation();
	}
}
