/*
 * On Awake, passes its clip to SoundsManager.PlayAudio with the name "main_music" and type Music.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour
{
    #region Variables
    public AudioClip music;
    #endregion
    #region Unity Callbacks
    void Awake()
    {
        SoundsManager.PlayAudio(music, true, "main_music", 1f, SoundsManager.AudioType.Music, false);
    }
    #endregion
}
