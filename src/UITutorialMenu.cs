/*
 * Each time the menu is enabled, it shows the tutorial panel if MainSettings.showTutorial is set
 * and the game settings panel otherwise. The computer tutorial panel is hidden on both paths here.
 */
using UnityEngine;

public class UITutorialMenu : MonoBehaviour
{

    public RectTransform gameSettings;
    public RectTransform tutorial;
    public RectTransform computerTutorial;

    void OnEnable()
    {
        if (!GameSettings.MainSettings.showTutorial)
        {
            gameSettings.gameObject.SetActive(true);
            tutorial.gameObject.SetActive(false);
            computerTutorial.gameObject.SetActive(false);
            return;
        }

        gameSettings.gameObject.SetActive(false);
        tutorial.gameObject.SetActive(false);
        computerTutorial.gameObject.SetActive(false);

        tutorial.gameObject.SetActive(true);
        
    }

    public void SetShowTutorial(bool value)
    {
        // Writes to the shared setting that OnEnable reads the next time the menu opens.
        GameSettings.MainSettings.showTutorial = value;
    }
}
