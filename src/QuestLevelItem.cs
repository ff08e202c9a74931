/*
 * Shows the completed state on a level entry when any quest in its dialogue has an unclaimed
 * reward, and the normal state otherwise. It checks at Start and again each time the dialogue
 * reports back on closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestLevelItem : MonoBehaviour {

	public GameObject normalState;
    public GameObject completedState;

    public QuestsDialogue questDialogue;
    
    private bool shouldClaim;

    private void Start() {
        
        // Also initializes every quest item, so their tiers are set before the dialogue is first
        // shown.
        shouldClaim = questDialogue.Initialize(this);
        if(shouldClaim) {
            SetCompleted();
        } else {
            SetNormal();
        }
    }

    public void SetCompleted() {
        normalState.gameObject.SetActive(false);
        completedState.gameObject.SetActive(true);
    }

    public void SetNormal() {
        normalState.gameObject.SetActive(true);
        completedState.gameObject.SetActive(false);
    }

    public void OnButtonPressed() {
        questDialogue.OnShowPressed();
    }

    public void OnDialogueClosed(bool isClaimable) {
        shouldClaim = isClaimable;
        if(isClaimable) {
            SetCompleted();
        } else {
            SetNormal();
        }
    }
}
