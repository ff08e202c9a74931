/*
 * Keeps the four upgrade rows in step with the bike the selection camera targets. Start fills the
 * rows and gives all four one shared AudioSource for their purchase sound.
 * UpdateUpgradeInformation, which UpgradeItem also calls after a purchase, defers the refresh to
 * the end of the frame. It then hides the rows for a locked bike, or reveals them and writes the
 * cost and level for an unlocked one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UpgradeManager : MonoBehaviour {
    public BikeSelectionCamera bikeCamera;
    public UpgradeItem engineUpgrade;
    public UpgradeItem brakesUpgrade;
    public UpgradeItem armourUpgrade;
    public UpgradeItem handlingUpgrade;

    /// <summary>
    /// True once Hide has been triggered, so a locked bike fires Hide only once, and the next
    /// unlocked bike fires Reveal.
    /// </summary>
    private bool hasJustHidden = false;

    private void Start() {
        UpdateUpgradeInformation();

        AudioSource audio = GetComponent<AudioSource>();
        engineUpgrade.audio = audio;
        brakesUpgrade.audio = audio;
        armourUpgrade.audio = audio;
        handlingUpgrade.audio = audio;
    }

    public void UpdateUpgradeInformation() {
        StartCoroutine(UpdateUpgrades());
    }

    IEnumerator UpdateUpgrades() {
        yield return new WaitForEndOfFrame();

        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        // Locked with rows showing hides them and stops; unlocked with rows hidden reveals them
        // and falls through; locked and already hidden just stops; unlocked and showing goes
        // straight to the fill.
        if(!info.bikeData.isUnlocked && !hasJustHidden) {
            engineUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
            brakesUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
            armourUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
            handlingUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Hide");
            hasJustHidden = true;
            yield break;
        }
        else if(info.bikeData.isUnlocked && hasJustHidden) {
            engineUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
            brakesUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
            armourUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
            handlingUpgrade.transform.parent.GetComponentInParent<Animator>().SetTrigger("Reveal");
            hasJustHidden = false;
        }
        else if(!info.bikeData.isUnlocked && hasJustHidden) {
            yield break;
        }

        // A cost of -1 makes the row show MAXED OUT; a level of 3 lights the first three of the
        // row's ten indicators.
        engineUpgrade.SetUpgradeCost(info.bikeData.GetEngineUpgradeCost());
        engineUpgrade.SetUpgradeLevel(info.bikeData.engineUpgradeLevel);
        brakesUpgrade.SetUpgradeCost(info.bikeData.GetBrakesUpgradeCost());
        brakesUpgrade.SetUpgradeLevel(info.bikeData.brakesUpgradeLevel);
        armourUpgrade.SetUpgradeCost(info.bikeData.GetArmourUpgradeCost());
        armourUpgrade.SetUpgradeLevel(info.bikeData.armourUpgradeLevel);
        handlingUpgrade.SetUpgradeCost(info.bikeData.GetHandlingUpgradeCost());
        handlingUpgrade.SetUpgradeLevel(info.bikeData.handlingUpgradeLevel);
    }

    /// <summary>
    /// HidePrice does nothing on rows whose price is not revealed, so every row can be called.
    /// </summary>
    public void ResetSelectedUpgrades() {
        UpgradeItem[] items = GetComponentsInChildren<UpgradeItem>();
        foreach(UpgradeItem item in items) {
            item.HidePrice();
        }
    }

    /// <summary>
    /// Scans the bikes in order and returns the first match, or null if no bike has that ID.
    /// </summary>
    public BikeInformation GetBikeInfoByBikeUID(int UID) {
        for(int i = 0; i < bikeCamera.bikes.Count; i++) {
            BikeInformation info = bikeCamera.bikes[i].GetComponentInChildren<BikeInformation>();
            if(info.uniqueBikeID == UID) {
                return info;
            }
        }
        return null;
    }
}
