/*
 * A purchase button that shows an upgrade cost and passes presses to the UpgradeItem above it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseUpgrade : MonoBehaviour {

	public void SetPurchaseCost (int cost) {
		GetComponentInChildren<Text>().text = string.Format("${0:n0}", cost);
	}

	public void OnPurchasePressed () {
		GetComponentInParent<UpgradeItem>().PerformPurchase();
	}
}
