/*
 * Captures the current screen to a PNG in the app's persistent data folder and, outside the
 * editor, opens the Android share chooser for that file. A flag blocks a second capture while one
 * is still running.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class FacebookManager : MonoBehaviour
{
    bool processing;


    public void ShareScreenshot()
    {
        // Ignores repeated calls until the coroutine resets the flag at its end.
        if (processing) return;

        StartCoroutine("ShareScreenshotInternal");
    }

    IEnumerator ShareScreenshotInternal()
    {
        processing = true;
        // ReadPixels has to run after rendering finishes, or it can capture an incomplete frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // Copies the whole screen, starting at the bottom-left corner, into the texture at offset
        // 0,0. Apply uploads the pixels before encoding.
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The texture is needed only for encoding, so it is destroyed right away to free its
        // memory.
        Destroy(screenTexture);

        // The file name is fixed, so each capture overwrites the previous screenshot.
        string destination = Path.Combine(Application.persistentDataPath, "Keepy Uppy Champion Screenshot.png");
        File.WriteAllBytes(destination, dataToSave);


        // Call Android share intent
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // Set image file
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            // Set type
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            // Start share intent
            AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            // Wraps the send intent in a chooser titled "Share via" so the user picks the target
            // app.
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share via");
            currentActivity.Call("startActivity", chooser);
        }

        processing = false;
    }

}
