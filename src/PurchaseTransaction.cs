/*
 * Reports a purchase to Unity Analytics as a transaction, turning an empty receipt into null and
 * converting the float price to decimal.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PurchaseTransaction : MonoBehaviour {

	public void SendTransactionEvent(string productID, float amount, string currency, string receipt){
		if (string.IsNullOrEmpty (receipt)) {
			receipt = null;
		}
		Analytics.Transaction (productID, (decimal)amount, currency, receipt, null);
		print ("PurchasePerformed.cs: Performed purchase of " + productID + " for " + currency + amount);
	}

}
