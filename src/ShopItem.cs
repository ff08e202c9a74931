using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour, Purchaser.PurchaserCallbacks {
    public int packNumber;
    public Text currencyNameAndPriceText;
    public Text rewardText;

    private static readonly int CASH_PACK_PAYOUT_1 = 50000; // $50,000 CASH
    private static readonly int CASH_PACK_PAYOUT_2 = 250000; // $250,000 CASH
    private static readonly int CASH_PACK_PAYOUT_3 = 750000; // $750,000 CASH
    private static readonly int CASH_PACK_PAYOUT_4 = 2000000; // $2,000,000 CASH

    private void Start() {
        switch(packNumber) {
            case 1:
                rewardText.text = string.Format("${0:n0}", CASH_PACK_PAYOUT_1);
                break;
            case 2:
                rewardText.text = string.Format("${0:n0}", CASH_PACK_PAYOUT_2);
                break;
            case 3:
                rewardText.text = string.Format("${0:n0}", CASH_PACK_PAYOUT_3);
                break;
            case 4:
                rewardText.text = string.Format("${0:n0}", CASH_PACK_PAYOUT_4);
                break;
        }

        StartCoroutine(RetrieveProductPrice());
    }
    private IEnumerator RetrieveProductPrice() {
        while(!Purchaser.instance.isStoreInitialized) {
            yield return new WaitForSeconds(1f);
        }
        currencyNameAndPriceText.text = Purchaser.instance.GetCashPackLocalizedPriceString(packNumber);
    }

    public void OnPurchasePackPressed() {
        Purchaser.instance.BuyConsumableCashPack(this, packNumber);
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void OnPurchaseCompleted() {
        print("Purchased successfully!");
        GetComponent<AudioSource>().Play();
        print("Played sound");
        SavePurchase(packNumber);
        GameManager.gameManager.SetHasPurchasedCashPack();
    }
    public static void SavePurchase(int packNumber) {
        GameManager.dontShowAds = true;
        switch(packNumber) {
            case 1:
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(CASH_PACK_PAYOUT_1);
                break;
            case 2:
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(CASH_PACK_PAYOUT_2);
                break;
            case 3:
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(CASH_PACK_PAYOUT_3);
                break;
            case 4:
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(CASH_PACK_PAYOUT_4);
                break;
        }
        GameManager.SavePreferences();
    }

    public void OnPurchaseFailed() {
        print("Purchased failed ...");
    }
}
