using System;
using System.Xml;
using System.Collections;
using UnityEngine;

namespace GameSettings
{
    /// <summary>
    /// Parse XML document with translated strings.
    /// </summary>
    public sealed class Language
    {
        const string PATH = "Languages/Languages";
        const string STRING = "string";
        const string NAME = "name";

        // Runs before the first scene is loaded
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void OnLoad()
        {
            // Load and parse languages file
            document = new XmlDocument();
            // Having no resolver stops the parser from fetching external entities or DTDs while
            // loading the file.
            document.XmlResolver = null;
            // Expects a TextAsset at Resources/Languages/Languages. If it is missing, Load returns
            // null and reading .text throws.
            document.LoadXml(Resources.Load<TextAsset>(PATH).text);
  
            // Load the previously played language for the player
            if (PlayerPrefs.HasKey("language"))
            {
                // A saved choice takes precedence over the device language.
                SetLanguage(PlayerPrefs.GetString("language"));
            }
            else
            {
                // Only Portuguese and Spanish are detected from the device. Every other system
                // language falls back to English.
                if (Application.systemLanguage == SystemLanguage.Portuguese)
                {
                    SetLanguage("portuguese");
                }
                else if (Application.systemLanguage == SystemLanguage.Spanish)
                {
                    SetLanguage("spanish");
                }
                else
                {
                    SetLanguage("english");
                }
            }
        }

        /// <summary>
        /// XML document with all the languages found on a previously loaded file.
        /// </summary>
        static XmlDocument document;

        /// <summary>
        /// Semantic string chaces of the current language.
        /// </summary>
        static Hashtable strings;

        /// <summary>
        /// Gets the name of the current language.
        /// </summary>
        /// <value>The current language.</value>
        public static string currentLanguage { get; private set; }

        #region Construction

        /// <summary>
        /// Change the current language of the game. Language strings will be changed.
        /// </summary>
        /// <param name="newLanguage">Name of the new language.</param>
        public static void SetLanguage(string newLanguage)
        {
            // If we don't have document, early break
            if (document == null)
            {
                Debug.LogError("We don't have a language document, Please insert one with this path \"Resources/Languages/Languages.xml\".");
                return;
            }

            // Retrieve selected language nodes
            XmlNodeList nodes = document.SelectNodes("languages/" + newLanguage + "/" + STRING);

            // Check if node exist
            if (nodes == null || nodes.Count == 0)
            {
                Debug.LogError("The especified language do not exist.");
                return;
            }

            // Restart string hashtable to store new one
            strings = new Hashtable();

            // Iterate every node, and store it on the string hashtable
            foreach (XmlNode node in nodes)
            {
                // Every string node needs a name attribute. A duplicate name makes Hashtable.Add
                // throw and leaves the table partly filled.
                strings.Add(node.Attributes[NAME].Value, node.InnerText);
            }

            // Store language name
            currentLanguage = newLanguage;

            // Store language change on the device
            PlayerPrefs.SetString("language", newLanguage);
        }

        #endregion
        #region Selection

        /// <summary>
        /// Select string in current language given a tag.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="tag">String tag.</param>
        public static string GetString(string tag)
        {
            // Check if we have that tag
            if (!strings.ContainsKey(tag))
            {
                // Unfortunately didn't find it
                Debug.LogWarning("The tag \"" + tag + "\" do not exist.");
                // Callers get null for an unknown tag and must handle it themselves.
                return null;
            }

            // Return it
            return (string)strings[tag];
        }

        #endregion
    }
}
