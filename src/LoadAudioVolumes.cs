/*
 * Calls GameSettings.MainSettings.UpdateAudioVolume once when its scene starts.
 */
using UnityEngine;

public class LoadAudioVolumes : MonoBehaviour
{
    #region Unity Callbacks
    void Start()
    {
        GameSettings.MainSettings.UpdateAudioVolume();
    }
    #endregion
}
