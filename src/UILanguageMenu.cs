/*
 * Lets the player choose a display language on first launch, stores the choice through Language,
 * labels it with its native name, and continues to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSettings;

public class UILanguageMenu : MonoBehaviour {
    public Text languageText;
    public Text continueButtonText;

    void Start(){
    	// English is applied so the texts have a default. The flag is then reset because
    	// SetLanguage always marks a language as selected.
    	SetLanguage("english");
        MainSettings.languageSelected = false;
    }

    public void SetLanguage(string language) {
        Language.SetLanguage(language);
        MainSettings.languageSelected = true;

        continueButtonText.text = Language.GetString("continue");

        // Any other language string is still passed to Language.SetLanguage, but it leaves the
        // label unchanged.
        switch (language) {
        case "english":
            languageText.text = "English";
            break;
        case "portuguese":
            languageText.text = "Português";
            break;
        case "spanish":
            languageText.text = "Español";
            break;
        }
    }

    public void Continue() {
        SceneLoader.LoadScene("Main Menu");
    }
}
