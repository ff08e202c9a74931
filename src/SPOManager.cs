using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPOManager : MonoBehaviour {

    public SDDialogue sdDialogue;
    public SPO1Dialogue spo1Dialogue;
    public FSDialogue fsDialogue;

    public SPOIndicator spo1Indicator;
    public SPOIndicator sdIndicator;
    public SPOIndicator fsIndicator;

    public static SPOManager instance;

    private void Awake() {
        if(instance != null) {
            Destroy(instance);
        }
        instance = this;
    }

    public void GarageScreenShown() {
        bool canShowDialogue; // This is for restricting from showing more special offers when one of them is showing

        canShowDialogue = !SPO1ShowAttempt();
        canShowDialogue &= !SDShowAttempt(canShowDialogue);
        FSShowAttempt(canShowDialogue);
    }

    private bool SPO1ShowAttempt() {
        if (GameManager.GetMaxLevelUnlocked() > 1 && !spo1Dialogue.HasBeenShown()) {
            print("SPO1: Hasn't finished showing");
            if (!GameManager.gameManager.GetSPO1HasSeen()) {
                print("SPO1: Hasn't seen");
                StartCoroutine(ShowDelayedSPO1());
                spo1Indicator.LaunchIndicator(this, spo1Dialogue);
                return true;
            }
            else
                if (spo1Dialogue.ShouldShowLastTime()) {
                    print("SPO1: Showing last time");
                    StartCoroutine(ShowDelayedSPO1());
                    spo1Indicator.LaunchIndicator(this, spo1Dialogue);
                    return true;
                }
            
            spo1Indicator.LaunchIndicator(this, spo1Dialogue);
        }
        return false;
    }

    private IEnumerator ShowDelayedSPO1() {
        yield return new WaitForSeconds(0.5f);
        spo1Dialogue.OnShowPressed(this);
    }

    // dontshow variable forces the SD to not show whenever we want to indicator to show without the dialogue being shown
    // this is for situations where we pass our max level, but dont want to show the special offer dialogue (we've passed level 5)
    private bool SDShowAttempt(bool canShowDialogue) {
        // if we've purchased something in the cash pack, dont show the SD anymore
        if (GameManager.gameManager.HasPurchasedCashPack()) {
            print("SD: Not going to show because we've purchased something in the shop already.");
            return false;
        }

        if (GameManager.GetMaxLevelUnlocked() >= 5 && !sdDialogue.HasBeenShown()) { // have we passed level 5 and not finished showing the SD yet
            print("SD: Hasn't finished showing");
            if (!GameManager.gameManager.GetSDHasSeen()) { // if we haven't seen this offer yet
                print("SD: Hasn't seen");
                if (canShowDialogue) { // if other Dialogues aren't visible
                    StartCoroutine(ShowDelayedSD());
                    sdIndicator.LaunchIndicator(this, sdDialogue);
                    return true;
                }
            }
            if (sdDialogue.ShouldShowLastTime()) {
                print("SD: Showing last time");
                if (canShowDialogue) { // if other Dialogues aren't visible
                    StartCoroutine(ShowDelayedSD());
                    sdIndicator.LaunchIndicator(this, sdDialogue);
                    return true;
                }
            }
            sdIndicator.LaunchIndicator(this, sdDialogue);
        }
        return false;
    }

    private IEnumerator ShowDelayedSD() {
        yield return new WaitForSeconds(0.5f);
        sdDialogue.OnShowPressed(this);
    }

    // If we purchased something in the cashpack shop, dont show the FS anymore. Also the game needs to play for 5 days for the FS to show.
    // Also if we haven't passed level 10, dont show this at all.
    private void FSShowAttempt(bool canShowDialogue) {
        if (GameManager.gameManager.HasPurchasedCashPack()) {
            print("FS: Not going to show because we've purchased something in the shop already.");
            return;
        }

        if (!sdDialogue.HasBeenShown()) {
            print("FS: Not going to show because we haven't shown the super deal first");
            return;
        }

        if (GameManager.GetMaxLevelUnlocked() >= 10 && HasUserPlayedForDays(5)) {
            if (!fsDialogue.HasBeenShown()) {
                print("FS: Hasn't finished showing");
                if (!GameManager.gameManager.GetFSHasSeen()) { // if we haven't seen this offer yet
                    print("FS: Hasn't seen");
                    if (canShowDialogue) { // if other Dialogues aren't visible
                        StartCoroutine(ShowDelayedFS());
                        fsIndicator.LaunchIndicator(this, fsDialogue);
                    }
                }
                if (fsDialogue.ShouldShowLastTime()) {
                    print("FS: Showing last time");
                    if (canShowDialogue) { // if other Dialogues aren't visible
                        StartCoroutine(ShowDelayedFS());
                        fsIndicator.LaunchIndicator(this, fsDialogue);
                    }
                }
                fsIndicator.LaunchIndicator(this, fsDialogue);
            }
        } else {
            print("FS: Not showing because days not passed or max level is not reached to 10");
        }
    }

    private bool HasUserPlayedForDays(int daysToUnlock) {
        System.DateTime firstLaunchTimeStampDate = System.DateTime.Parse(GameManager.gameManager.GetFirstLaunchTimeStamp());

        print("FS: First Launch time stamp: " + firstLaunchTimeStampDate.ToString());

        System.TimeSpan elapsedTime = System.DateTime.Now.Subtract(firstLaunchTimeStampDate);
        print("FS: Elaped time since first launch: " + elapsedTime.ToString());

        int daysLeftUntilShow = daysToUnlock - Mathf.Abs(elapsedTime.Days);

        print("FS: Days remaining until we can show: " + daysLeftUntilShow);

        if (daysLeftUntilShow <= 0)
            return true;
        else
            return false;
    }

    private IEnumerator ShowDelayedFS() {
        yield return new WaitForSeconds(0.5f);
        fsDialogue.OnShowPressed(this);
    }
}
