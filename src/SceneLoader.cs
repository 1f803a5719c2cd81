/*
 * Records the target scene in nextSceneName, then switches to the scene named "Loading".
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SceneLoader : MonoBehaviour
{
    public static string nextSceneName { get; private set; }
    public static void LoadScene(string sceneName)
    {
        nextSceneName = sceneName;
        SceneManager.LoadScene("Loading");
    }
}
