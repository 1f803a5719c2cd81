/*
 * Stops the device screen from dimming or sleeping while the app runs.
 */
using UnityEngine;

public class ScreenLock : MonoBehaviour
{
	void Awake () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
}
