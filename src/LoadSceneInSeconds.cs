/*
 * After seconds, loads the Language scene, or Main Menu once a language is chosen. Invoke finds
 * LoadScene by name, so renaming it silently stops the load.
 */
using UnityEngine;

public class LoadSceneInSeconds : MonoBehaviour
{
    #region Variables
    public float seconds = 1f;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        Invoke("LoadScene", seconds);
    }
    #endregion
    #region Private Methods
    void LoadScene()
    {
        string loadScene = "Language";
        if(GameSettings.MainSettings.languageSelected)
            loadScene = "Main Menu";
        SceneLoader.LoadScene(loadScene);
    }
    #endregion
}
