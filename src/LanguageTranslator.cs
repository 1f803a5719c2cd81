/*
 * On start, replaces the text of every Text component under this object, inactive ones included,
 * with its translation from the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTranslator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var allTexts = GetComponentsInChildren<Text>(true);
        foreach (var text in allTexts)
        {
            // A null result means there is no translation, so the original text stays.
            var translated = GameSettings.Language.GetString(text.text);
            if (translated != null)
                text.text = translated;
        }
    }
}
