using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SPO1Dialogue : PromotionDialogue, SPOIndicator.TimerIndicator {

    public UpgradeManager upgradeManager;

    public Text timeRemainig;

    private SPOManager managerCallback;

    private readonly string hasBeenShownTag = "has_been_shown";
    private readonly int bikeUID;
    private readonly int bonusPayout = 100000;

    public readonly float secondsTimeLimit = 900; // 15 minutes in seconds

    public void OnCloseButtonPressed() {
        GameManager.gameManager.SetSPO1HasSeen(true);
        base.OnCloseButtonPressed();
    }

    public void OnShowPressed(SPOManager managerCallback) {
        OnShowPressed();
        this.managerCallback = managerCallback;
        print("SPO1: OnShowPressed called.");
        StopCoroutine(CountDownTimer());
        StartCoroutine(CountDownTimer());
    }

    private IEnumerator CountDownTimer() {
        float remainingSeconds = GetTimeRemaining();
        print("SPO1: Dialogue seconds remaining: " + remainingSeconds);
        while (remainingSeconds > 0) {
            remainingSeconds--;
            timeRemainig.text = FormatTimeRemaining(remainingSeconds);
            yield return new WaitForSecondsRealtime(1);
        }

        remainingSeconds = 0;
        timeRemainig.text = "LAST CHANCE";
        GameManager.gameManager.SetSPO1TimeStamp(hasBeenShownTag);
    }

    private float GetTimeRemaining() {
        string timeStamp = string.Empty;

        if (string.IsNullOrEmpty(GameManager.gameManager.GetSPO1TimeStamp())) {
            // we need to fill up the time stamp in the prefs first
            GameManager.gameManager.SetSPO1TimeStamp(System.DateTime.Now.ToString());
            timeStamp = System.DateTime.Now.ToString();
            print("Stamp was null, set it up");
        } else {
            timeStamp = GameManager.gameManager.GetSPO1TimeStamp();
            if(timeStamp.Equals(hasBeenShownTag)) return -1;
            print("Stamp was set up at: " + timeStamp);
            print("Stamp was set up now: " + System.DateTime.Now.ToString());
        }

        System.DateTime timeStampDate = System.DateTime.Parse(timeStamp);

        System.TimeSpan elapsedTime = System.DateTime.Now.Subtract(timeStampDate);
        print("Elaped time: " + elapsedTime.ToString());

        float secondsElapsed = Mathf.Abs((float) elapsedTime.TotalSeconds);

        return secondsTimeLimit - secondsElapsed;
    }

    protected override void FetchPriceFromTheStore() {
        priceText.text = Purchaser.instance.GetSPO1LocalizedPrice();
    }

    protected override void HandlePurchaseButtonPress() {
        print("Purchase button pressed!");
        Purchaser.instance.BuySPO1(this);
    }

    protected override void HandlePurchaseSuccess() {
        print("Purchase success!");
        GameManager.dontShowAds = true;
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(bonusPayout);

        GameManager.BikeData data = GameManager.gameManager.GetBikeData(bikeUID);

        data.engineUpgradeLevel = 10;
        data.brakesUpgradeLevel = 10;
        data.armourUpgradeLevel = 10;
        data.handlingUpgradeLevel = 10;

        GameManager.gameManager.SaveBikeData(data);

        GameManager.gameManager.SetHasPurchasedSpecialOffers();

        BikeInformation info = upgradeManager.GetBikeInfoByBikeUID(bikeUID);

        if (info != null) {
            info.bikeData.engineUpgradeLevel = 10;
            info.bikeData.brakesUpgradeLevel = 10;
            info.bikeData.armourUpgradeLevel = 10;
            info.bikeData.handlingUpgradeLevel = 10;
        }
        else
            Debug.LogError("BIKE INFORMATION WAS NOT FOUND! (SPODialogue->HandlePurchaseSuccess->GetBikeUIDInformation");

        GameManager.SavePreferences();

        managerCallback.GetComponent<AudioSource>().Play();

        upgradeManager.UpdateUpgradeInformation();
        managerCallback.spo1Indicator.Hide();

        GameManager.gameManager.SetSPO1TimeStamp(hasBeenShownTag);
    }

    public override void OnPurchaseFailed() {
        print("Purchase failed!");
    }

    /// <summary>
    /// Called by SPOManager to check if we should show the dialogue.
    /// </summary>
    /// <returns></returns>
    public bool HasBeenShown() {
        if (GameManager.gameManager.GetSPO1TimeStamp().Equals(hasBeenShownTag)) {
            print("SPO1: Has been shown already.");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called by SPOManager to check if we should show it the last time.
    /// What happens here is that we set up the indicator, but we do not show the Special Offer dialogue
    /// until the indicator reaches 0. We will do that whenever the user presses on the indicator button
    /// </summary>
    /// <returns></returns>
    public bool ShouldShowLastTime() {
        return GetTimeRemaining() <= 0;
    }

    /// <summary>
    /// SPIndicator callback
    /// </summary>
    /// <returns></returns>
    public float OnIndicatorGetTimeRemaining() {
        return GetTimeRemaining();
    }

    /// <summary>
    /// SPIndicator callback
    /// </summary>
    public void OnIndicatorTimeExpired() {
        GameManager.gameManager.SetSPO1HasSeen(false); // Force next time to be the last time
    }

    /// <summary>
    /// SPIndicator callback
    /// </summary>
    /// <param name="managerCallback"></param>
    public void OnIndicatorButtonPressed(SPOManager managerCallback) {
        this.managerCallback = managerCallback;
        OnShowPressed(managerCallback);
    }
}
