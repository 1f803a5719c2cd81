/*
 * Drives the store screen. Every frame it reflects AdsManager.videoRewardStatus on the video
 * reward button's text and interactability. It also polls the purchaser once a second until it is
 * initialized; then it shows the store buttons, hides the loading text and refreshes the coin-pack
 * prices.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreMenu : MonoBehaviour
{
    public Purchaser purchaser;

    public Button videoRewardButton;
    public Text videoRewardText;

    public RectTransform storeButtons;
    public RectTransform loadingStoreText;

    public Text[] prices;

    // Use this for initialization
    void Start()
    {
        // Prices are filled right away with whatever the purchaser returns before it is ready,
        // then again after initialization.
        UpdatePrices();
        Invoke("CheckStore", 1f);
    }

    void Update()
    {
        // A null status is handled like "done"; any status not listed leaves the button as it was.
        if (AdsManager.videoRewardStatus == null || AdsManager.videoRewardStatus == "done")
        {
            videoRewardButton.interactable = true;
            videoRewardText.text = GameSettings.Language.GetString("load");
        }
        else if (AdsManager.videoRewardStatus == "failed")
        {
            videoRewardButton.interactable = true;
            videoRewardText.text = GameSettings.Language.GetString("error_retry");
        }
        else if (AdsManager.videoRewardStatus == "loaded")
        {
            videoRewardButton.interactable = true;
            videoRewardText.text = GameSettings.Language.GetString("watch_video");
        }
        else if (AdsManager.videoRewardStatus == "loading")
        {
            videoRewardButton.interactable = false;
            videoRewardText.text = GameSettings.Language.GetString("loading");
        }

    }

    void OnEnable() {

    }

    public void LoadVideoReward()
    {
        // One button serves both actions: it shows the video if one is loaded and otherwise
        // requests a new one.
        if (AdsManager.videoRewardStatus == "loaded")
        {
            AdsManager.ShowVideoReward();
        }
        else
        {
            AdsManager.RequestVideoReward();
        }
    }

    void CheckStore()
    {
        if (purchaser.IsInitialized())
        {
            storeButtons.gameObject.SetActive(true);
            loadingStoreText.gameObject.SetActive(false);
            UpdatePrices();
        }
        else
        {
            // Keeps polling every second, with no limit, until the store is initialized.
            Invoke("CheckStore", 1f);
        }
    }

    void UpdatePrices()
    {
        // Text i gets the price of pack i, so the prices array must follow the purchaser's pack
        // order.
        for (int i = 0; i < prices.Length; i++)
            prices[i].text = purchaser.GetPackOfCoinsPrice(i);
    }
}
