/*
 * Binds the options screen's volume sliders, tutorial toggle and language buttons directly to
 * MainSettings and Language. Slider values are read once in Start, while the toggle is re-read
 * each time the menu is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIOptionsMenu : MonoBehaviour {
    public Slider musicVolumeSlider;
    public Slider soundsVolumeSlider;
    public Toggle showTutorialToggle;

    void Start(){
        musicVolumeSlider.value = GameSettings.MainSettings.musicVolume;
        soundsVolumeSlider.value = GameSettings.MainSettings.soundsVolume;
    }

    void OnEnable(){
        showTutorialToggle.isOn = GameSettings.MainSettings.showTutorial;
    }

    public void SetMusicVolume (float value) {
        GameSettings.MainSettings.musicVolume = value;
    }

    public void SetSoundsVolume (float value) {
        GameSettings.MainSettings.soundsVolume = value;
    }

    public void SetLanguage (string language) {
        GameSettings.Language.SetLanguage(language);
        // The Main Menu scene is reloaded right away through SceneManager, not the SceneLoader
        // used by the other screens.
        SceneManager.LoadScene("Main Menu");
    }

    public void SetShowTutorial (bool value) {
        GameSettings.MainSettings.showTutorial = value;
    }
}
