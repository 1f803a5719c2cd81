/*
 * On start, finds the current scene's name in translations and replaces the Text's content with
 * that entry's text; with no match the text stays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SpecialTextTranslation : MonoBehaviour
{
    [Serializable]
    public class Translation
    {
        public string sceneName = "default_scene";
        public string specialText = "Special Text";
    }

    public Translation[] translations;

    // Use this for initialization
    void Start()
    {
        string result = string.Empty;
        var sceneName = GameSettings.MainSettings.scenes[GameSettings.MainSettings.currentScene].name;
        // The first entry with a matching name wins.
        foreach (var translation in translations)
        {
            if (translation.sceneName == sceneName)
            {
                result = translation.specialText;
                break;
            }
        }

        if (result != string.Empty)
        {
            GetComponent<Text>().text = result;
        }
    }
}
