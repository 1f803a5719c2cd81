/*
 * Shows the player's coin total, checking GameSettings.MainSettings.money every frame and
 * refreshing the text when it changes, with a sound only when the total grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinsDisplay : MonoBehaviour
{
    public Text text;
    public Animator animator;
    public AudioSource coinSound;

    int currentCoins;

    void Start()
    {
        currentCoins = GameSettings.MainSettings.money;
        text.text = currentCoins.ToString();
    }

    void Update()
    {
        if(GameSettings.MainSettings.money != currentCoins)
        {
            UpdateDisplay();
        }
    }

    void LateUpdate()
    {
        // Clearing replay after Update turns the true set in UpdateDisplay into a one-frame pulse.
        animator.SetBool("replay", false);
    }

    void UpdateDisplay()
    {
        text.text = GameSettings.MainSettings.money.ToString();
        animator.SetBool("replay", true);

        if(GameSettings.MainSettings.money > currentCoins)
        {
            coinSound.Play();
        }

        currentCoins = GameSettings.MainSettings.money;
    }
}
