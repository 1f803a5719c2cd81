using UnityEngine;
using UnityEngine.UI;
using System;

public class MoreGamesLink : MonoBehaviour {

    [Serializable]
    public class GameSett
    {
        public string name;
        public string storeId;
        public Sprite image;
    }

    public Image gameImage;
    public GameSett[] games;
    private string currentGameStoreId;

    public float updateInterval = 30f;

    private int lastGameSelected = 0;

	// Use this for initialization
	void Start () {
        ChangeSelectedGame();
	}

    private void ChangeSelectedGame()
    {
        if (games.Length <= 0)
        {
            return;
        }

        int gameToSelect = UnityEngine.Random.Range(0, games.Length);

        // If the random pick repeats the last one, step to the next index and wrap around: with 3
        // games, last 2 and a roll of 2, Repeat(3, 3) gives 0. With a single game both values are
        // 0, so it stays 0.
        if (gameToSelect == lastGameSelected)
            gameToSelect = (int)Mathf.Repeat(gameToSelect + 1, games.Length); ;
        
        lastGameSelected = gameToSelect;
        GameSett selectedGame = games[gameToSelect];

        gameImage.sprite = selectedGame.image;
        currentGameStoreId = selectedGame.storeId;

        // Schedules itself by method name, which makes the rotation a loop repeating every
        // updateInterval seconds.
        Invoke("ChangeSelectedGame", updateInterval);
    }

    public void OpenLink()
    {
        OpenAppPage(currentGameStoreId);
    }

    public void OpenRateUsLink()
    {
        // Records in PlayerPrefs that the rating page was opened, before going to this app's own
        // store page.
        PlayerPrefs.SetInt("app_evaluated", 1);
        MoreGamesLink.OpenAppPage();
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Outside the editor, asks the current Android activity for its package name through the
    /// UnityPlayer Java class. In the editor it returns an empty string.
    /// </summary>
    public static string GetPackageName()
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
            return  activity.Call<string>("getPackageName");
        }
        return string.Empty;
    }

    public static void OpenAppPage()
    {
        if (!Application.isEditor)
        {
            OpenAppPage(GetPackageName());
        }
        else
        {
            // In the editor the package name is empty, so a fixed package id is used instead.
            OpenAppPage("com.google.android.apps.maps");
        }
    }

    public static void OpenAppPage(string appId)
    {
        if (!Application.isEditor)
        {
            Application.OpenURL("market://details?id=" + appId);
        }
        else
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=" + appId);
        }
    }

    public static void OpenMoreGamesLink()
    {
    }
}
