/*
 * Plays the music clip of the selected scene entry and eases its volume toward a level chosen by
 * whether the active Unity scene is named "Game"; when the selected entry changes, the new clip
 * starts from the beginning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : GameSingleton<MusicManager>
{
    #region Variables
    public AudioSource audioSource;
    public float volumeLerp = 0.2f;
    public float volumeInMenus = 1.0f, volumeInGame = 0.7f;
    float volume;
    int currentScene;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        currentScene = GameSettings.MainSettings.currentScene;

        audioSource.clip = GameSettings.MainSettings.scenes[currentScene].musicClip;
        audioSource.Play();
    }

    void Update()
    {
        audioSource.volume = Mathf.Lerp(audioSource.volume, volume, Time.deltaTime / volumeLerp);

        // The target is reset here every frame, so a value passed to SetVolume elsewhere lasts at
        // most one frame.
        if(SceneManager.GetActiveScene().name == "Game")
            SetVolume(volumeInGame);
        else
            SetVolume(volumeInMenus);

        // check scene changed:
        if(GameSettings.MainSettings.currentScene != currentScene)
        {
            currentScene = GameSettings.MainSettings.currentScene;

            audioSource.clip = GameSettings.MainSettings.scenes[currentScene].musicClip;
            audioSource.Play();
        }
    }
    #endregion
    #region Public Methods
    public void SetVolume(float value)
    {
        volume = value;
    }
    #endregion
}
