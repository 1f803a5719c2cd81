/*
 * Writes the stored easy and hard mode records into two sets of ten text fields. The worldwide
 * leaderboard button is enabled only while the local social user is authenticated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIRecordsMenu : MonoBehaviour
{
    public Text[] easyModeTexts;
    public Text[] hardModeTexts;
    public Button worldwideButton;

    // Use this for initialization
    void Start()
    {
        UpdateRecordsText(easyModeTexts, GameSettings.MainSettings.recordsEasyMode);
        UpdateRecordsText(hardModeTexts, GameSettings.MainSettings.recordsHardMode);
    }

    void OnEnable()
    {
        if (Social.localUser.authenticated)
            worldwideButton.interactable = true;
        else
            worldwideButton.interactable = false;
    }

    /// <summary>
    /// Writes to nothing unless both arrays hold at least ten entries, then fills exactly the first
    /// ten labels.
    /// </summary>
    void UpdateRecordsText(Text[] texts, int[] records)
    {
        if (texts.Length < 10 || records.Length < 10)
            return;

        for (int i = 0; i < 10; ++i)
            texts[i].text = records[i].ToString();
    }

    public void ShowWorldwideRecords()
    {
        GooglePlayGamesManager.ShowLeaderboardsUI();
    }
}
