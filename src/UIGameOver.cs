/*
 * Shows the end-of-round screen each time the object is enabled: it shows the score, turns points
 * into coins and adds them to the saved money, and compares the score with the stored record table
 * for the current difficulty to pick a trophy, text, ball tint and sound. One second after
 * enabling, it plays the chosen clip and may replace the panels with a rate-us prompt, timed by a
 * static timestamp shared by every instance. LateUpdate clears the animator's replay flag.
 * RestartGame either shows an interstitial ad or hides the screen and hands control back to the
 * GameController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSettings;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour {

    public GameController controller;
    /// <summary>
    /// Seconds of Time.time before the first rate-us prompt. This is used until the
    /// "first_rate_message" key exists. After that, rateUsMessageInterval (300 seconds) applies.
    /// </summary>
    public float rateUsMessageFirstInterval = 2 * 60f;
    public float rateUsMessageInterval = 5 * 60f;

    public RectTransform rateUsMessage;
    public RectTransform pointsRoot;
    public RectTransform panelRoot;

    public UnityEngine.Audio.AudioMixerSnapshot playingSnapshot;
    public UnityEngine.Audio.AudioMixerSnapshot gameoverSnapshot;

    public AudioSource audioSource;

    public AudioClip goldTrophySound;
    public AudioClip silverTrophySound;
    public AudioClip bronzeTrophySound;
    public AudioClip newRecordSound;
    public AudioClip noRecordSound;

    public UIParticleSystem coinsParticle;
    public Animator animator;
    public Image trophyImage;
    public Image ballImage;

    public Text pointsText;
    public Text newRecordText;
    public Text moneyWonText;
    public Text GameOverText;

    public Sprite goldenTrophySprite;
    public Sprite silverTrophySprite;
    public Sprite bronzeTrophySprite;
    public Sprite newRecordTrophySprite;
    public Sprite nullTrophySprite;
    public float blurLerp = 0.1f;

    /// <summary>
    /// Index of the record slot the score beat, or -1 when the score beat none.
    /// </summary>
    int recordPos;
    /// <summary>
    /// Static, so it is shared across scene reloads and instances, and it starts at 0. The first
    /// prompt therefore depends only on time since startup.
    /// </summary>
    static float lastRateUsMesgShowed;

    private void OnEnable() {

        if (animator) {
            animator.SetBool("replay", true);
        }

        // The mixer moves to the game-over snapshot over half a second. RestartGame and Exit
        // switch back to the playing snapshot.
        gameoverSnapshot.TransitionTo(0.5f);

        pointsText.text = GameBehavior.points.ToString();
        // A conduct of zero or below selects the alternate "game_over_1" heading.
        if (SceneSingleton<GameBehavior>.instance.conduct <= 0) {
            GameOverText.text = Language.GetString("game_over_1");
        } else {
            GameOverText.text = Language.GetString("game_over");
        }

        // Coins cost twice as many points on easy. For example, if pointsPerCoin is 10, easy needs
        // 20 points per coin, so 45 points pays 2 coins through integer division.
        int pointsPerCoin = (MainSettings.pointsPerCoin * (MainSettings.difficultHard ? 1:2));

        int money = GameBehavior.points / pointsPerCoin;
        int extraMoney = GameBehavior.extraPoints / pointsPerCoin;

        // The bonus part is added only when extraMoney is positive. The plural word is used for 0
        // coins or more than 1 coin, so 1 coin reads "coin" and 0 reads "coins".
        moneyWonText.text = string.Format(extraMoney > 0 ? "{0} {1} + {2} {3}" : "{0} {1}", money, money > 1 || money == 0 ? Language.GetString("coins") : Language.GetString("coin"), extraMoney, Language.GetString("bonus"));

        MainSettings.money += money + extraMoney;
        // One particle is emitted per coin earned, bonus included.
        coinsParticle.maxParticles = money + extraMoney;

        ballImage.sprite = MainSettings.scenes[MainSettings.currentScene].theme.ballImage;

        recordPos = -1;
        int[] records = (MainSettings.difficultHard ? MainSettings.recordsHardMode:MainSettings.recordsEasyMode);
        // Only the first slot whose value the score exceeds is taken, because of the break. Slot 0
        // earns gold and a leaderboard submission, slots 1 and 2 earn silver and bronze, and any
        // later slot earns the generic new-record look with a grey ball.
        for (int i = 0; i < records.Length; i++) {
            if (GameBehavior.points > records[i]) {
                recordPos = i;
                MainSettings.AddRecord(GameBehavior.points, !MainSettings.difficultHard);

                if (i == 0) {
                    ballImage.color = Color.white;
                    trophyImage.sprite = goldenTrophySprite;
                    newRecordText.text = Language.GetString("highest_score_ever");
                    audioSource.clip = goldTrophySound;

                    GooglePlayGamesManager.AddScoreToLeaderboard(MainSettings.difficultHard ? GPGSIds.leaderboard_hard_mode : GPGSIds.leaderboard_easy_mode, GameBehavior.points);
                } else if (i == 1) {
                    ballImage.color = Color.white;
                    trophyImage.sprite = silverTrophySprite;
                    newRecordText.text = Language.GetString("second_highest_score");
                    audioSource.clip = silverTrophySound;
                } else if (i == 2) {
                    ballImage.color = Color.white;
                    trophyImage.sprite = bronzeTrophySprite;
                    newRecordText.text = Language.GetString("third_highest_score");
                    audioSource.clip = bronzeTrophySound;
                } else {
                    ballImage.color = Color.grey;
                    trophyImage.sprite = newRecordTrophySprite;
                    newRecordText.text = Language.GetString("new_record");
                    audioSource.clip = newRecordSound;
                }
                break;
            }
        }

        // Still -1 means no slot was beaten. The ball turns black and the no-record clip is
        // queued.
        if (recordPos == -1) {
            ballImage.color = Color.black;
            trophyImage.sprite = nullTrophySprite;
            newRecordText.text = Language.GetString("maybe_next_time");
            audioSource.clip = noRecordSound;
        }

        // Both calls run one second after the screen appears. RestartGame cancels the pending
        // rate-us call if the player restarts before then.
        Invoke("PlaySound", 1f);
        Invoke("ShowRateUsMessage", 1f);
    }

    void ShowRateUsMessage() {

        // Once "app_evaluated" is stored, the prompt never shows again.
        if(PlayerPrefs.HasKey("app_evaluated")) return;

        float rateUsInterval = rateUsMessageInterval;
        if (!PlayerPrefs.HasKey("first_rate_message")) {
            rateUsInterval = rateUsMessageFirstInterval;
        }

        // Worked example: if the first game over comes at 130 s, 130 >= 0 + 120 and the prompt
        // shows. The next prompt then needs Time.time >= 430.
        if (Time.time >= lastRateUsMesgShowed + rateUsInterval) {
            lastRateUsMesgShowed = Time.time;
            // The points and panel roots are hidden while the prompt is up. CloseRateUsMessage
            // restores them.
            pointsRoot.gameObject.SetActive(false);
            panelRoot.gameObject.SetActive(false);
            rateUsMessage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("first_rate_message", 1);
        }
    }

    public void CloseRateUsMessage() {
        pointsRoot.gameObject.SetActive(true);
        panelRoot.gameObject.SetActive(true);
        rateUsMessage.gameObject.SetActive(false);
    }

    void PlaySound() {
        audioSource.Play();
    }
  
    void Update() {

    }

    void LateUpdate() {
        if (animator) {
            animator.SetBool("replay", false); // we don't want the animation running every time
        }
    }

    public void RestartGame() {

        // When ShowInterstitial returns true, this call stops here, so the screen stays active and
        // the game is not restarted.
        if (AdsManager.ShowInterstitial()) {
            return;
        }

        CancelInvoke("ShowRateUsMessage");

        playingSnapshot.TransitionTo(.5f);
        // Deactivating the object means the next game over re-runs OnEnable from scratch.
        gameObject.SetActive(false);
        controller.RestartGame();
    }

    public void Exit() {
        playingSnapshot.TransitionTo(0f);
        SceneLoader.LoadScene("Main Menu");
    }
}
