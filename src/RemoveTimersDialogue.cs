/*
 * Promotion dialogue for a timer-removal purchase. It counts down a seconds value given by
 * LevelListManager and shows the store price. On success it turns off ads and timers, adds a cash
 * bonus, saves, and tells LevelListManager to remove its timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RemoveTimersDialogue : PromotionDialogue{

    public Text timeRemainig;
    public GameObject crossOut;

    private LevelListManager callback;

    private readonly int bonusPayout = 50000;

    public void OnCloseButtonPressed() {
        base.OnCloseButtonPressed();
    }

    public void OnShowPressed(LevelListManager callback, float remainingSeconds) {
        OnShowPressed();
        this.callback = callback;

        // Shown on every open and hidden when the countdown reaches zero.
        crossOut.SetActive(true);

        StopCoroutine(CountDownTimer(remainingSeconds));
        StartCoroutine(CountDownTimer(remainingSeconds));
    }

    private IEnumerator CountDownTimer(float remainingSeconds) {
        print("REMOVE TIMERS: Dialogue seconds remaining: " + remainingSeconds);
        while(remainingSeconds > 0) {
            remainingSeconds--;
            // The value is decremented before it is displayed, so 45 shows "44S" and 125 shows
            // "2:04".
            if(((int) remainingSeconds/60) == 0) {
                timeRemainig.text = ((int) remainingSeconds % 60) + "S";
            } else {
                // Seconds under 10 get a leading zero in the minutes form.
                if((remainingSeconds % 60) >= 10) {
                    timeRemainig.text = ((int) remainingSeconds / 60) + ":" + ((int) remainingSeconds % 60);
                } else {
                    timeRemainig.text = ((int) remainingSeconds / 60) + ":0" + ((int) remainingSeconds % 60);
                }
            }
            // WaitForSecondsRealtime is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(1);
        }

        remainingSeconds = 0;
        timeRemainig.text = "UNLOCKED";
        crossOut.SetActive(false);
    }

    protected override void FetchPriceFromTheStore() {
        print("REMOVE TIMERS: Fetched prices.");
        priceText.text = Purchaser.instance.GetRemoveTimersLocalizedPrice();
    }

    protected override void HandlePurchaseButtonPress() {
        print("Purchase button pressed!");
        Purchaser.instance.BuyRemoveTimers(this);
    }

    /// <summary>
    /// The sound and RemovedAllTimers run on the LevelListManager passed to OnShowPressed, so a
    /// purchase must follow a show.
    /// </summary>
    protected override void HandlePurchaseSuccess() {
        print("Purchase success!");
        GameManager.dontShowAds = true;
        GameManager.gameManager.SetDontShowTimers();

        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(bonusPayout);

        GameManager.SavePreferences();

        callback.GetComponent<AudioSource>().Play();
        callback.RemovedAllTimers();

        OnCloseButtonPressed();
    }

    public override void OnPurchaseFailed() {
        print("Purchase failed!");
    }
}
