/*
 * Opens the game's Google Play store page in a browser window through the externally linked
 * openWindow function.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DownloadLink : MonoBehaviour
{

    [DllImport("__Internal")]
    private static extern void openWindow(string url);

    public void GetItOnGooglePlay()
    {
        string url = "https://play.google.com/store/apps/details?id=com.ZennoMex.KeepyUppyChampion";
        openWindow(url);
    }
}
