/*
 * Small on-screen countdown for a timed offer. The offer supplies the remaining seconds through
 * TimerIndicator, and the indicator ticks them down once per real-time second. It then hides
 * itself and reports the expiry back to the offer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SPOIndicator : MonoBehaviour {

    public interface TimerIndicator {
        float OnIndicatorGetTimeRemaining();
        void OnIndicatorTimeExpired();
        void OnIndicatorButtonPressed(SPOManager managerCallback);
    }

    public TimerIndicator callback;

    public Text timeRemaining;

    private SPOManager managerCallback;

    public bool LaunchIndicator(SPOManager managerCallback, TimerIndicator callback) {
        this.managerCallback = managerCallback;

        // Stops any countdown from an earlier launch so that two never run at once.
        StopAllCoroutines();

        float time = callback.OnIndicatorGetTimeRemaining();

        // With no time left, the indicator stays as it is and the stored callback is not replaced;
        // the return value says whether it was shown.
        if (time > 0) {
            this.callback = callback;

            gameObject.SetActive(true);

            StartCoroutine(CountDownTimer());

            return true;
        }
        else
            return false;
    }

    private IEnumerator CountDownTimer() {
        float remainingSeconds = callback.OnIndicatorGetTimeRemaining();

        while (remainingSeconds > 0) {
            remainingSeconds--;
            timeRemaining.text = PromotionDialogue.FormatTimeRemaining(remainingSeconds);
            yield return new WaitForSecondsRealtime(1);
        }

        remainingSeconds = 0;

        gameObject.SetActive(false);

        callback.OnIndicatorTimeExpired();
    }

    public void OnButtonPressed() {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        callback.OnIndicatorButtonPressed(managerCallback);
    }

    public void Hide() {
        StopAllCoroutines();
        gameObject.SetActive(false);
        // With the countdown stopped and the callback cleared, a hidden indicator reports no
        // expiry.
        callback = null;
    }


}
