/*
 * Time-limited special deal: on the first look it stamps the current time in GameManager, and
 * GetTimeRemaining counts 24 hours from that stamp. The dialogue and its SPOIndicator both read
 * that remaining time. When the dialogue's countdown ends or the deal is bought, the stamp is
 * replaced with a tag meaning shown, after which the time reads -1. Buying adds money, unlocks
 * three bikes, refreshes the bike and upgrade screens and hides the indicator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SDDialogue : PromotionDialogue, SPOIndicator.TimerIndicator {

    public BuyBike buyBike;
    public UpgradeManager upgradeManager;

    public Text timeRemainig;

    private SPOManager managerCallback;
    private readonly string hasBeenShownTag = "has_been_shown";

    private readonly int bonusPayout;

    private readonly int bikeUID1 = 32183;
    private readonly int bikeUID2 = 45234;
    private readonly int bikeUID3 = 23497;

    public readonly float secondsTimeLimit = 86400; // 24 hours in seconds

    /// <summary>
    /// Records the deal as seen before the base hide; SPOManager checks this flag when deciding
    /// whether to open it again.
    /// </summary>
    public void OnCloseButtonPressed() {
        GameManager.gameManager.SetSDHasSeen(true);
        base.OnCloseButtonPressed();
    }

    public void OnShowPressed(SPOManager managerCallback) {
        // Opens through the base dialogue, then restarts the countdown from the stored stamp.
        OnShowPressed();
        this.managerCallback = managerCallback;
        print("SD: OnShowPressed called.");
        StopCoroutine(CountDownTimer());
        StartCoroutine(CountDownTimer());
    }

    private IEnumerator CountDownTimer() {
        float remainingSeconds = GetTimeRemaining();
        print("SD: Dialogue seconds remaining: " + remainingSeconds);
        while (remainingSeconds > 0) {
            remainingSeconds--;
            timeRemainig.text = FormatTimeRemaining(remainingSeconds);
            yield return new WaitForSecondsRealtime(1);
        }

        remainingSeconds = 0;
        timeRemainig.text = "LAST CHANCE";
        // Replacing the stamp with the tag makes HasBeenShown true and GetTimeRemaining return -1
        // from then on.
        GameManager.gameManager.SetSDTimeStamp(hasBeenShownTag);
    }

    private float GetTimeRemaining() {
        string timeStamp = string.Empty;

        // An empty stamp starts the window now, so the first call returns about 86400.
        if (string.IsNullOrEmpty(GameManager.gameManager.GetSDTimeStamp())) {
            // we need to fill up the time stamp in the prefs first
            GameManager.gameManager.SetSDTimeStamp(System.DateTime.Now.ToString());
            timeStamp = System.DateTime.Now.ToString();
            print("SD: Stamp was null, set it up");
        } else {
            timeStamp = GameManager.gameManager.GetSDTimeStamp();
            // The tag ends the window for good: -1 tells callers the deal has run out.
            if(timeStamp.Equals(hasBeenShownTag)) return -1;
            print("SD: Stamp was set up at: " + timeStamp);
            print("SD: Stamp was set up now: " + System.DateTime.Now.ToString());
        }

        // The stamp is written with DateTime.Now.ToString and read with DateTime.Parse, both in
        // the current culture's format.
        System.DateTime timeStampDate = System.DateTime.Parse(timeStamp);

        System.TimeSpan elapsedTime = System.DateTime.Now.Subtract(timeStampDate);
        print("SD: Elaped time: " + elapsedTime.ToString());

        // Abs makes a stamp in the future count like one in the past; for example, a stamp 2 hours
        // old leaves 86400 - 7200 = 79200 seconds.
        float secondsElapsed = Mathf.Abs((float) elapsedTime.TotalSeconds);

        return secondsTimeLimit - secondsElapsed;
    }

    protected override void FetchPriceFromTheStore() {
        priceText.text = Purchaser.instance.GetSDLocalizedPrice();
    }

    protected override void HandlePurchaseButtonPress() {
        print("SD: Purchase button pressed!");
        Purchaser.instance.BuySD(this);
    }

    protected override void HandlePurchaseSuccess() {
        print("SD: Purchase success!");
        GameManager.dontShowAds = true;

        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(bonusPayout);

        UnlockTheBike(bikeUID1);
        UnlockTheBike(bikeUID2);
        UnlockTheBike(bikeUID3);

        GameManager.SavePreferences();

        buyBike.UpdateBikes();
        upgradeManager.UpdateUpgradeInformation();

        // The second SavePreferences follows these stamp and purchase flag updates.
        GameManager.gameManager.SetSDTimeStamp(hasBeenShownTag);
        GameManager.gameManager.SetHasPurchasedSpecialOffers();
        GameManager.SavePreferences();

        managerCallback.sdIndicator.Hide();
        managerCallback.GetComponent<AudioSource>().Play();
    }

    private void UnlockTheBike(int bikeUID) {
        GameManager.BikeData data = GameManager.gameManager.GetBikeData(bikeUID);

        // The bike is unlocked both in the saved BikeData and in UpgradeManager's BikeInformation
        // for that UID; a missing entry only logs an error.
        data.isUnlocked = true;

        GameManager.gameManager.SaveBikeData(data);

        BikeInformation info = upgradeManager.GetBikeInfoByBikeUID(bikeUID);

        if (info != null)
            info.bikeData.isUnlocked = true;
        else
            Debug.LogError("BIKE INFORMATION WAS NOT FOUND! (SPODialogue->HandlePurchaseSuccess->GetBikeUIDInformation");
    }

    public override void OnPurchaseFailed() {
        print("Purchase failed!");
    }

    /// <summary>
    /// Called by SPOManager to check if we should show the dialogue.
    /// </summary>
    /// <returns></returns>
    public bool HasBeenShown() {
        if (GameManager.gameManager.GetSDTimeStamp().Equals(hasBeenShownTag)) {
            print("SD: Has been shown already.");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called by SPOManager to check if we should show it the last time.
    /// What happens here is that we set up the indicator, but we do not show the Special Deal dialogue
    /// until the indicator reaches 0. We will do that whenever the user presses on the indicator button
    /// </summary>
    /// <returns></returns>
    public bool ShouldShowLastTime() {
        // Also true when the stamp holds the tag, since GetTimeRemaining then returns -1.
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
        GameManager.gameManager.SetSDHasSeen(false); // Force next time to be the last time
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
