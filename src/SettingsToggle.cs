using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SettingsToggle : MonoBehaviour {
    public string enabledText;
    public string disabledText;
    public SettingsToggleType toggleType;
    public enum SettingsToggleType {SOUND, MUSIC, NOTIFICATIONS}
    public Color enabledColor;
    public Color disabledColor;
    public AudioMixer mixer;
    private Text text;

    private void Start() {
        text = GetComponent<Text>();
        bool isEnabled = true;
        switch(toggleType) {
            case SettingsToggleType.SOUND:
                isEnabled = GameManager.soundPlaying;
                break;
            case SettingsToggleType.MUSIC:
                isEnabled = GameManager.musicPlaying;
                break;
            case SettingsToggleType.NOTIFICATIONS:
                isEnabled = GameManager.notificationsEnabled;
                break;
        }

        if(isEnabled) Enable();
        else Disable();
    }
    public void Toggle() {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        if(text.text.Equals(enabledText)) Disable();
        else Enable();
    }
    private void Enable() {
        print("TURNED ON");
        text.color = enabledColor;
        text.text = enabledText;
        if(toggleType == SettingsToggleType.MUSIC || toggleType == SettingsToggleType.SOUND) {
            mixer.SetFloat("volMaster", 0);
        }
        else if(toggleType == SettingsToggleType.NOTIFICATIONS) {
            OneSignalManager.instance.ToggleNotifications(true);
        }
        SaveSettings(true);
    }
    private void Disable() {
        print("TURNED OFF");
        text.color = disabledColor;
        text.text = disabledText;
        if(toggleType == SettingsToggleType.MUSIC || toggleType == SettingsToggleType.SOUND) {
            mixer.SetFloat("volMaster", -80);
        }
        else if(toggleType == SettingsToggleType.NOTIFICATIONS) {
            OneSignalManager.instance.ToggleNotifications(false);
        }
        SaveSettings(false);
    }
    private void SaveSettings(bool isEnabled) {
        switch(toggleType) {
            case SettingsToggleType.SOUND:
                GameManager.soundPlaying = isEnabled;
                break;
            case SettingsToggleType.MUSIC:
                GameManager.musicPlaying = isEnabled;
                break;
            case SettingsToggleType.NOTIFICATIONS:
                GameManager.notificationsEnabled = isEnabled;
                break;
        }
        GameManager.SavePreferences();
    }
}
