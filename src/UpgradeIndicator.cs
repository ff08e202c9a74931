using UnityEngine;
using UnityEngine.UI;

public class UpgradeIndicator : MonoBehaviour {
    public Image on;
    public Image off;

    void Awake() {
        on.gameObject.SetActive(false);
        off.gameObject.SetActive(true);
    }

    public void TurnOn() {
        on.gameObject.SetActive(true);
        off.gameObject.SetActive(false);
    }

    public void TurnOff() {
        on.gameObject.SetActive(false);
        off.gameObject.SetActive(true);
    }
}
