/*
 * Builds a card browser from GameSettings.MainSettings.scenes, putting released scenes in the
 * player's tab and unreleased, non-secret ones in the store tab. Each tab's selected position is
 * turned into a scene index through yoursCardsMap or storeCardsMap, so InstantiateAllCards
 * rebuilds the maps and card objects together. An owned card sets the current scene and loads the
 * main menu, and a store card opens the lucky machine, whose Hit result unlocks that card.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UICardsMenu : MonoBehaviour
{
    public UIItemSnap yoursItemSelection;
    public UIItemSnap storeItemSelection;

    public RectTransform yoursCardsArea;
    public RectTransform storeCardsArea;
    public RectTransform getOnGooglePlayMessage;
    public UILuckyMachineMenu luckyMachineMenu;
    public Button selectButton;
    public Text selectText;
    public Image selectImage;
    public Sprite selectSprite;
    public Sprite buySprite;

    /// <summary>
    /// Indexed by scene index, not by tab position, so slots for unreleased secret scenes stay
    /// null.
    /// </summary>
    GameObject[] cardInstaces;
    bool inStoreTab;
    /// <summary>
    /// Each entry maps a position in the owned tab to a scene index, and entries are added in the
    /// same order the cards are parented.
    /// </summary>
    System.Collections.Generic.List<int> yoursCardsMap = new System.Collections.Generic.List<int>();
    System.Collections.Generic.List<int> storeCardsMap = new System.Collections.Generic.List<int>();

    void Start()
    {
        InstantiateAllCards();
    }

    public void SetTab(int tab)
    {
        if (tab == 1)
        {
            inStoreTab = true;
            selectText.text = GameSettings.Language.GetString("try");
            selectImage.sprite = buySprite;

            // With no store cards there is nothing to index, so the button is disabled and Select
            // cannot read an empty storeCardsMap.
            if (storeCardsMap.Count <= 0)
                selectButton.interactable = false;
            else
                selectButton.interactable = true;
        }
        else
        {
            inStoreTab = false;
            selectText.text = GameSettings.Language.GetString("select");
            selectImage.sprite = selectSprite;
            selectButton.interactable = true;
        }
    }

    public void Select()
    {
        if (inStoreTab)
        {
            bool canBuyFromGooglePlay = false;

            if (canBuyFromGooglePlay)
            {
                getOnGooglePlayMessage.gameObject.SetActive(true);
            }
            else
            {
                // Passes LuckyMachineResult as the callback, along with the selected store card's
                // prefab and lucky-machine level.
                luckyMachineMenu.EnableMenu(LuckyMachineResult, 
                                GameSettings.MainSettings.scenes[storeCardsMap[(int)storeItemSelection.selectedItem]].UICardPrefab, 
                        GameSettings.MainSettings.scenes[storeCardsMap[(int)storeItemSelection.selectedItem]].LuckyMachineLevel);
            }
        }
        else
        {
            GameSettings.MainSettings.currentScene = yoursCardsMap[(int)yoursItemSelection.selectedItem];
            SceneManager.LoadScene("Main Menu");
        }
    }

    void LuckyMachineResult(UILuckyMachine.Results result, int coinsAmmount)
    {
        if (result == UILuckyMachine.Results.Hit)
        {
            UnlockCard(storeCardsMap[(int)storeItemSelection.selectedItem]);

            // UnlockCard has already rebuilt the maps, so this is the store count after the card
            // left it: unlocking the only store card leaves zero and disables the button.
            if (storeCardsMap.Count <= 0)
            {
                selectButton.interactable = false;
            }
        }
    }

    public void UnlockCard(int cardIndex)
    {
        SceneSettings scene = GameSettings.MainSettings.scenes[cardIndex];
        UnlockCard(scene);
        InstantiateAllCards();
    }

    public static void UnlockCard(SceneSettings card)
    {
        card.released = true;
        // released is set before the achievement call, so the card counts as owned locally
        // whatever the callback reports; updatedWithCloud records only that call's success.
        GooglePlayGamesManager.UnlockAchievement(card.achievementId, (success) =>
            {
                card.updatedWithCloud = success;
            });
    }

    public void InstantiateAllCards()
    {
        // On a rebuild the old maps and objects are discarded first, so no stale entries remain.
        if (cardInstaces != null)
        {
            yoursCardsMap.Clear();
            storeCardsMap.Clear();

            for (int i = 0; i < cardInstaces.Length; i++)
            {
                DestroyImmediate(cardInstaces[i]);
            }
        }

        cardInstaces = new GameObject[GameSettings.MainSettings.scenes.Length];

        for (int i = 0; i < GameSettings.MainSettings.scenes.Length; i++)
        {
            if (GameSettings.MainSettings.scenes[i].released)
            {
                yoursCardsMap.Add(i);
                cardInstaces[i] = InstantiateCard(yoursCardsArea, GameSettings.MainSettings.scenes[i].UICardPrefab).gameObject;
            }
            else
            {
                if (!GameSettings.MainSettings.scenes[i].secretCard)
                {
                    storeCardsMap.Add(i);
                    cardInstaces[i] = InstantiateCard(storeCardsArea, GameSettings.MainSettings.scenes[i].UICardPrefab).gameObject;
                }
            }
        }

        yoursItemSelection.UpdateItems();
        // IndexOf gives the tab position of the current scene, or -1 if it is not among the
        // released ones.
        yoursItemSelection.SelectItem(yoursCardsMap.IndexOf(GameSettings.MainSettings.currentScene));

        storeItemSelection.UpdateItems();
        storeItemSelection.SelectItem(0);
    }

    RectTransform InstantiateCard(RectTransform parent, GameObject card)
    {
        RectTransform cardInstance = (RectTransform)Instantiate(card).transform;
        cardInstance.parent = parent;
        cardInstance.localScale = Vector3.one;
        return cardInstance;
    }
}
