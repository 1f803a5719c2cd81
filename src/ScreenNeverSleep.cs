/*
 * Stops the device screen from dimming or sleeping once this component starts.
 */
using UnityEngine;

public class ScreenNeverSleep : MonoBehaviour
{
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
