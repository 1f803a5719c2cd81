/*
 * Runs a paid slot machine. Each Spin costs one coin, animates every reel, and stops them one
 * after another through delayed StopRoulette calls. Each stop draws a random symbol for the next
 * reel in order. When the last reel stops, the symbols are tallied and one outcome is reported
 * through the resultCall delegate. With no coins, it opens the store menu instead of spinning.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILuckyMachine : MonoBehaviour {

	[Serializable]
	public class Roulette {
		public Image image;
		public Animator animator;
	}

	public RectTransform storeMenu;
	public RectTransform menuRoot;
    public Roulette[] roulettes;
    public Image leverImage;
    public Sprite leverNormalSprite;
    public Sprite leverPulledSprite;
    public float time2ResetLever = 0.3f;
    public float minTimeSpinning = 2;
    public float rouletteStopDelay = 0.5f;

    public AudioSource backgroundSound;
    public AudioSource rouletteSound;
    public AudioSource leverSound;
    public AudioSource wonSound;
    public AudioSource noCoinsSound;

    public Sprite hitSprite;
    public Sprite coinSprite;
    public Sprite nothingSprite;

    public enum Results { Nothing, Coin, Hit }

    /// <summary>
    /// Reports the machine's final outcome. Only Coin carries a non-zero amount.
    /// </summary>
    public delegate void ResultEvent(Results result, int coinsAmount = 0);
    public ResultEvent resultCall;

    /// <summary>
    /// Reels still turning. StopRoulette derives the next reel index from this count.
    /// </summary>
    int spinningRoulettes = 0;
    Results[] results;
    [NonSerialized]
    public bool active = true;

    public bool spinning { get; private set;}

    void Awake() {
        // One stored result per reel, so the reel count must be set before Awake.
        results = new Results[roulettes.Length];
    }

    public void Spin() {

        if (spinning || !active) {
            return;
        }

        if (GameSettings.MainSettings.money > 0) {
            GameSettings.MainSettings.money--;
        } else {
            noCoinsSound.Play();
            storeMenu.gameObject.SetActive(true);
            if (menuRoot != null) {
                menuRoot.gameObject.SetActive(false);
            }
            return;
        }

        spinning = true;
    	// This clears any pending lever reset before a new one is scheduled. It runs only when no
    	// spin is in progress, so no StopRoulette call is pending.
    	CancelInvoke();
    	leverImage.sprite = leverPulledSprite;
    	Invoke("ResetLeverSprite", time2ResetLever);

    	leverSound.Play();
    	backgroundSound.Play();

    	spinningRoulettes = roulettes.Length;
    	for (int i = 0; i < roulettes.Length; i++) {
            roulettes[i].animator.enabled = true;
    		// Reels stop in array order at staggered times. For example, with 3 reels,
    		// minTimeSpinning 2 and delay 0.5, they stop at 2, 2.5 and 3 seconds.
    		Invoke("StopRoulette", minTimeSpinning + rouletteStopDelay * i);
    	}
    }

    void ResetLeverSprite(){
    	leverImage.sprite = leverNormalSprite;
    }

    void StopRoulette(){

    	rouletteSound.Play();

        // With 3 reels, the first call sees 3 remaining and fills reel 0, and the last sees 1 and
        // fills reel 2.
        int i = roulettes.Length - spinningRoulettes;
        // The integer range excludes 5, giving five equal outcomes: coin 1 in 5, hit 1 in 5,
        // nothing 3 in 5.
        switch (UnityEngine.Random.Range(0,5)) {
        case 0: // coin
            results[i] = Results.Coin;
            roulettes[i].image.sprite = coinSprite;
            break;
        case 1: // hit
            results[i] = Results.Hit;
            roulettes[i].image.sprite = hitSprite;
            break;
        default:
            results[i] = Results.Nothing;
            roulettes[i].image.sprite = nothingSprite;
            break;
        }

    	roulettes[i].animator.enabled = false;

    	spinningRoulettes--;
    	if (spinningRoulettes == 0) {

    		spinning = false;
    		backgroundSound.Stop();

            // Without a listener, neither the tally nor the win sound happens.
            if (resultCall != null) {
                int coinCount = 0;
                int hitCount = 0;
                for (int j = 0; j < results.Length; j++) {
                    switch (results[j]) {
                    case Results.Coin:
                        coinCount++;
                        break;
                    case Results.Hit:
                        hitCount++;
                        break;
                    }
                }

                // A jackpot needs every reel to show a hit. Otherwise, two or more coins pay one
                // less than the coin count. For example, three coins pay 2, and a single coin pays
                // nothing.
                if (hitCount == roulettes.Length) {
                    resultCall(Results.Hit);
                    wonSound.Play();
                } else if (coinCount > 1) {
                    resultCall(Results.Coin, coinCount - 1);
                    wonSound.Play();
                } else {
                    resultCall(Results.Nothing);
                }
            }
    	}
    }
}
