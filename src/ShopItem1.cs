using UnityEngine;
using UnityEngine.UI;

public class ShopItem1 : MonoBehaviour {
    public int rewardAmount;
    public Text currencyNameAndPriceText;
    public Text rewardText;
    public static string productDetail;
    private static int reward = 0;

    private void Start() {
        reward = rewardAmount;
        rewardText.text = string.Format("${0:n0}", rewardAmount);
        if(productDetail != null) {
            currencyNameAndPriceText.text = productDetail;
        }
    }
    public void SetPrice(string price) {
        productDetail = price;
        currencyNameAndPriceText.text = productDetail;
    }
    public static void OnPurchaseCompleted() {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(reward);
        print("Called game manager to update the currency in the garage after purchase");
    }

    public void OnClickListener(string SKU) {
        print("Called purchase handler to purchase " + SKU);
    }
}
