using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour {

    public UpgradeType upgradeType;
    public enum UpgradeType {ENGINE, BRAKES, ARMOUR, HANDLING}

    public Animator animator;

    public Shop cashShop;

    [HideInInspector]
    public AudioSource audio;

    private int cost;
    private int level;

    private bool isPriceRevealed = false;

    public void SetUpgradeCost(int cost) {
        this.cost = cost;
        if(cost == -1) {
            GetComponentInChildren<Text>().text = string.Format("MAXED OUT");
        }
        else {
            GetComponentInChildren<Text>().text = string.Format("${0:n0}", cost);
            GetComponentInChildren<PurchaseUpgrade>().SetPurchaseCost(cost);
        }
    }

    public void SetUpgradeLevel(int level) {
        this.level = level;
        for(int i = 0; i < 10; i++) {
            UpgradeIndicator indicator = GetComponentInChildren<HorizontalLayoutGroup>().transform.GetChild(i).GetComponent<UpgradeIndicator>();
            if(i < level) indicator.TurnOn();
            else indicator.TurnOff();
        }
    }

    private void HideAllOtherShowingPrices() {
        UpgradeItem[] items = transform.parent.parent.GetComponentsInChildren<UpgradeItem>();
        foreach(UpgradeItem item in items) {
            if(item.isPriceRevealed) {
                item.HidePrice();
            }
        }
    }

    public void HidePrice() {
        if(isPriceRevealed) {
            animator.SetTrigger("Hide");
            isPriceRevealed = false;
        }
    }

    public void RevealHidePrice() {
        if(level >= 10) {
            GetComponent<Animator>().SetTrigger("Deny");
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
            return;
        }
        else if(cost > GameManager.money) {
            GetComponent<Animator>().SetTrigger("Deny");
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
            cashShop.Open();
            return;
        }
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        if(!isPriceRevealed) {
            HideAllOtherShowingPrices();
            animator.SetTrigger("Reveal");
            isPriceRevealed = true;
        }
        else {
            animator.SetTrigger("Hide");
            isPriceRevealed = false;
        }
    }

    public void PerformPurchase() {
        if(!isPriceRevealed) return;
        isPriceRevealed = false;
        animator.SetTrigger("Purchase");

        UpgradeManager manager = GetComponentInParent<UpgradeManager>();

        BikeInformation info = manager.bikeCamera.bikes[manager.bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();

        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SubtractMoney(cost);

        switch(upgradeType) {
            case UpgradeType.ENGINE:
                info.bikeData.engineUpgradeLevel++;
                break;
            case UpgradeType.BRAKES:
                info.bikeData.brakesUpgradeLevel++;
                break;
            case UpgradeType.ARMOUR:
                info.bikeData.armourUpgradeLevel++;
                break;
            case UpgradeType.HANDLING:
                info.bikeData.handlingUpgradeLevel++;
                break;
        }

        manager.UpdateUpgradeInformation();
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SaveBikeData(info.bikeData);

        if(info.bikeData.engineUpgradeLevel == 10 && info.bikeData.brakesUpgradeLevel == 10 && info.bikeData.armourUpgradeLevel == 10 && info.bikeData.handlingUpgradeLevel == 10) {
            print("Bike has been fully upgraded!");
            GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<BikeUpgradedFully>().SendCustomEvent(info.bikeName);
        }
        audio.pitch = Random.Range(.95f, 1.05f);
        audio.Play();
    }
}
