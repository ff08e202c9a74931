/*
 * Panel holding a level's quest items. It initializes them, moves those with rewards waiting to
 * the top, and on hiding tells its QuestLevelItem whether any reward is still claimable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestsDialogue : MonoBehaviour {

    private bool isHiding = false;
    private QuestLevelItem callback;

    public bool Initialize(QuestLevelItem callback) {
        this.callback = callback;
        bool shouldClaim = false;
        foreach (var item in GetComponentsInChildren<QuestItem>()) {
            if(item.Initialize()) {
                shouldClaim = true;
                // Each claimable item is moved to first place in turn, so the last one found ends
                // up topmost.
                item.transform.SetAsFirstSibling();
            }
        }
        return shouldClaim;
    }

    public void OnShowPressed() {
        gameObject.SetActive(true);
        GetComponent<Animator>().Play("Show");
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void OnHidePressed() {
        // Ignores presses while the Hide animation is still playing.
        if(isHiding) return;
        IsClaimable();
        StartCoroutine(DisableDelay());
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void IsClaimable() {
        bool shouldClaim = false;
        foreach (var item in GetComponentsInChildren<QuestItem>()) {
            if (item.IsQuestClaimable()) {
                shouldClaim = true;
            }
        }
        callback.OnDialogueClosed(shouldClaim);
    }

    private IEnumerator DisableDelay() {
        isHiding = true;
        GetComponent<Animator>().Play("Hide");
        // Waits for the length of the clip reported on layer 0, then deactivates the panel.
        yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
        gameObject.SetActive(false);
        isHiding = false;
    }
}
