/*
 * Signs the player into Google Play Games and keeps scene cards and best records in step with the
 * cloud. When already authenticated, Start only refreshes the greeting. Otherwise, on the first
 * Start in a run only, it signs in automatically if a sign-in was tried before, or else opens the
 * login menu. After a successful sign-in the name and avatar are cached, unlocked achievements are
 * pulled into cards, and local data is pushed. While authenticated, Update repeats that push every
 * recordUpdateInterval seconds, and static flags stop each report once it succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayGamesManager : MonoBehaviour
{
    #region Variables
    // Public
    public RectTransform logginMenu;
    public RectTransform loginErrorMessage;
    public UnityEngine.UI.Text userText;
    public UnityEngine.UI.Image userImage;
    public float recordUpdateInterval = 10.0f;
    public int maxNameLength = 10;
    // Private
    static bool loggedIn;
    /// <summary>
    /// Set by the report callback and static, so once the easy-mode record is accepted, no instance
    /// reports it again in this run.
    /// </summary>
    static bool recordUpdatedEasyMode;
    static bool recordUpdatedHardMode;
    /// <summary>
    /// Static so a reloaded scene can show the greeting and avatar in Start without fetching them
    /// again.
    /// </summary>
    static string userDisplayName;
    static Sprite userImageSprite;
    /// <summary>
    /// Static so the automatic sign-in or login menu is offered at most once per run, however often
    /// the scene reloads.
    /// </summary>
    static bool loginRemindShown = false;
    float lastUpdate;
    string userImageUrl;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        if(Social.localUser.authenticated)
        {
            UpdateUserDisplayer();
            return;
        }
        
        if(loginRemindShown)
            return;
        
        loginRemindShown = true;
        
        // SignIn writes this key before authenticating, so after one attempt, successful or not,
        // later runs sign in without showing the menu.
        if(PlayerPrefs.HasKey("auto_gpg_login"))
            SignIn();
        else
            logginMenu.gameObject.SetActive(true);
    }

    void Update()
    {
        if(!Social.localUser.authenticated)
            return;
        
        if(Time.time - lastUpdate >= recordUpdateInterval)
        {
            UpdateData();
            lastUpdate = Time.time;
        }
    }
    #endregion
    #region Login
    public void ShowLoginMenu()
    {
        if(!Social.localUser.authenticated)
            logginMenu.gameObject.SetActive(true);
    }

    public void SignIn()
    {
        if(!Social.localUser.authenticated)
        {
            // Saved before authentication so that even a failed attempt makes the next launch sign
            // in automatically.
            PlayerPrefs.SetInt("auto_gpg_login", 1);

            // select the Google Play Games platform as our social platform
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        	.EnableSavedGames()
            .Build();
            // The platform must be initialized and activated before Social.localUser.Authenticate
            // so the Social calls below go to Play Games.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            // authenticate user:
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Debug.Log("User logged in Google Play Games.");
                    userDisplayName = PlayGamesPlatform.Instance.GetUserDisplayName();
                    userImageUrl = PlayGamesPlatform.Instance.GetUserImageUrl();

                    // The download ends on a later frame, so the display update below first shows
                    // any earlier cached sprite, and the coroutine refreshes it when done.
                    StartCoroutine(DownloadUserImage());

                    UpdateUserDisplayer();
                    // LoadCards runs first so the cards it unlocks from the cloud are already
                    // marked updatedWithCloud, and UpdateData does not unlock them again.
                    LoadCards();
                    UpdateData();
                }
                else
                {
                    Debug.Log("User did NOT logged in Google Play Games.");

                    loginErrorMessage.gameObject.SetActive(true);
                }
            });
        }
    }
    #endregion
    #region Private Methods
    void UpdateUserDisplayer()
    {
        string text = string.Format("{0} {1}", GameSettings.Language.GetString("hello"), userDisplayName);

        // Cuts the text to maxNameLength - 1 characters plus a dot, e.g. "Hello Player1" (13) with
        // a limit of 10 becomes "Hello Pla."; maxNameLength must be at least 1 or Substring
        // throws.
        if(text.Length > maxNameLength)
            text = text.Substring(0, maxNameLength - 1) + ".";

        userText.text = text;
        userImage.sprite = userImageSprite;
    }
    IEnumerator DownloadUserImage()
    {
        WWW www = new WWW(userImageUrl);

        yield return www;

        Texture2D texture = www.texture;
        userImageSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        UpdateUserDisplayer();
    }

    /// <summary>
    /// Reports the first entry of each record list and unlocks the achievement of each released
    /// card not yet synced; flags turn true only on success, so failures are retried on later
    /// calls.
    /// </summary>
    void UpdateData()
    {
        if(!recordUpdatedEasyMode)
        {
            Social.ReportScore(GameSettings.MainSettings.recordsEasyMode[0], GPGSIds.leaderboard_easy_mode, success =>
            {
                recordUpdatedEasyMode = success;
            });
        }
        
        if(!recordUpdatedHardMode)
        {
            Social.ReportScore(GameSettings.MainSettings.recordsHardMode[0], GPGSIds.leaderboard_hard_mode, success =>
            {
                recordUpdatedHardMode = success;
            });
        }
        
        foreach(var card in GameSettings.MainSettings.scenes)
        {
            if(card.released && !card.updatedWithCloud)
            {
                // unlock achivement:
                UnlockAchievement(card.achievementId, success =>
                {
                    card.updatedWithCloud = success;
                });
            }
        }
    }
    /// <summary>
    /// Only unreleased cards are touched: each takes its released state from the cloud achievement
    /// and is marked synced either way, so UpdateData never pushes what was just read.
    /// </summary>
    void LoadCards()
    {
        if(!Social.localUser.authenticated)
            return;

        // unlock cards:
        foreach(var card in GameSettings.MainSettings.scenes)
        {
            if(!card.released)
            {
                card.released = IsAchievementUnlocked(card.achievementId);
                card.updatedWithCloud = true;
            }
        }
    }
    #endregion
    #region Public Methods
    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        if(!Social.localUser.authenticated)
            return;

        Social.ReportScore(score, leaderboardId, success =>
        {
        });
    }

    public static void ShowLeaderboardsUI()
    {
        if(!Social.localUser.authenticated)
            return;

        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// When not authenticated it returns without invoking callback, so the caller's flag keeps its
    /// previous value.
    /// </summary>
    public static void UnlockAchievement(string achievementId, System.Action<bool> callback)
    {
        if(!Social.localUser.authenticated)
            return;

        PlayGamesPlatform.Instance.UnlockAchievement(achievementId, success =>
        {
            callback(success);
        });
    }

    public static bool IsAchievementUnlocked(string achievementId)
    {
        if(!Social.localUser.authenticated)
            return false;

        return PlayGamesPlatform.Instance.GetAchievement(achievementId).IsUnlocked;
    }

    public static void LoadData()
    {
        if(Social.localUser.authenticated)
        {
            return;
        }
    }
    #endregion
}
