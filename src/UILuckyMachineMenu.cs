/*
 * Hosts up to four slot machines and shows only the one matching the requested level. It listens
 * to that machine's results. Coin wins play a particle burst and are credited to
 * MainSettings.money after a delay. A jackpot locks the menu, forwards the result to the caller's
 * callback, and after winnerScreenDelay opens the card-unlocked screen for the given card prefab.
 * Closing that screen restores the main panel and hides the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILuckyMachineMenu : MonoBehaviour {

	public UILuckyMachine machineLevel0;
    public UILuckyMachine machineLevel1;
    public UILuckyMachine machineLevel2;
    public UILuckyMachine machineLevel3;
    public UICardUnlockedScreen cardUnlockedScreen;
    public RectTransform mainPanel;
    public float winnerScreenDelay = 1f;
    public UIParticleSystem coinsParticle;

    GameObject cardPrefab;
    UILuckyMachine.ResultEvent resultCall;
    GameObject cardInstance;
    UILuckyMachine currentMachine;
    /// <summary>
    /// Set between a jackpot and the opening of the winner screen. It keeps CloseMenu from hiding
    /// the menu during that gap.
    /// </summary>
    bool won;

    /// <summary>
    /// Coins won but not yet credited. Several wins before AddCoins runs are summed.
    /// </summary>
    int coins2Add;

    public void CloseMenu() {
    	if ((currentMachine != null && currentMachine.spinning) || won) {
    		return;
    	}
    	gameObject.SetActive(false);
    }

    public void WinnerScreenClose() {
        mainPanel.gameObject.SetActive(true);
    	gameObject.SetActive(false);
    }

    public void EnableMenu(UILuckyMachine.ResultEvent resultCall, GameObject cardPrefab, int level) {
    	gameObject.SetActive(true);

        this.cardPrefab = cardPrefab;
        this.resultCall = resultCall;

        currentMachine = null;
        // A level outside 0 to 3 leaves no machine chosen, so all four stay hidden.
        switch (level) {
        case 0:
            currentMachine = machineLevel0;
            break;
        case 1:
            currentMachine = machineLevel1;
            break;
        case 2:
            currentMachine = machineLevel2;
            break;
        case 3:
            currentMachine = machineLevel3;
            break;
        }
    	machineLevel0.gameObject.SetActive(false);
    	machineLevel1.gameObject.SetActive(false);
        machineLevel2.gameObject.SetActive(false);
        machineLevel3.gameObject.SetActive(false);
        
        if (currentMachine != null) {
            // Each machine's listener is replaced by direct assignment, not added to.
            currentMachine.resultCall = LuckyMachineResult;
            currentMachine.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Nothing results fall through without action. The caller's callback receives only jackpots,
    /// and coin payouts are credited here.
    /// </summary>
    void LuckyMachineResult(UILuckyMachine.Results result, int coinsAmmount) {
    	switch (result) {
    	case UILuckyMachine.Results.Coin:
            coinsParticle.maxParticles = coinsAmmount;
            coinsParticle.Play();
            coins2Add += coinsAmmount;
            Invoke("AddCoins", 1.4f);
    		break;
    	case UILuckyMachine.Results.Hit:
            won = true;
            currentMachine.active = false;
    		Invoke("EnableWinnerScreen", winnerScreenDelay);
            resultCall(result, coinsAmmount);
    		break;
    	}
    }

    void AddCoins() {
        GameSettings.MainSettings.money += coins2Add;
        coins2Add = 0;
    }

    void EnableWinnerScreen() {
        won = false;
        currentMachine.active = true;
        mainPanel.gameObject.SetActive(false);
    	// WinnerScreenClose is passed as the screen's close callback. It restores the main panel
    	// and hides this menu.
    	cardUnlockedScreen.EnableScreen(cardPrefab, WinnerScreenClose);
    }
}
