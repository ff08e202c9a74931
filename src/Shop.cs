using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
    public Text purchaseMessage;

    private void Start() {
        if(GameManager.dontShowAds) {
            purchaseMessage.text = "all ads are removed - thank you";
        }
        else {
            purchaseMessage.text = "any purchase removes all ads";
        }
    }

    public void Open() {
        GetComponent<Animator>().SetTrigger("Open");
        GetComponent<Image>().raycastTarget = true;
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
	}

    public void Close() {
        GetComponent<Animator>().SetTrigger("Close");
        GetComponent<Image>().raycastTarget = false;
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }
}
