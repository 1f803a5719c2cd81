/*
 * Turns screen taps into a code and unlocks a secret card when the code matches one. Each new
 * touch becomes a quadrant number from 0 to 3 and is appended to currentCode. The whole code is
 * then compared with the code of each unreleased secret-card scene. On a match the card is
 * unlocked, the card menu is rebuilt and the unlocked screen is shown. A pause of resetDelay
 * seconds without a new tap clears the code, which is the only way to start over after a wrong
 * tap.
 */
using System.Collections.Generic;
using UnityEngine;

public class SecretCardUnlocker : MonoBehaviour
{
    public UICardUnlockedScreen cardUnlockedScreen;
    public UICardsMenu cardsMenu;

    public float resetDelay = 2f;

    float lastTouchTime = 0;

    List<int> currentCode = new List<int>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        var touchPos = GetTouchPos(out var touching);
        if (touching)
        {
            lastTouchTime = Time.time;

            int touchId = GetCurrentTouchId(touchPos);
            currentCode.Add(touchId);

            // Only the first matching scene is unlocked per tap.
            foreach (var scene in GameSettings.MainSettings.scenes)
            {
                if (!scene.released && scene.secretCard && CompareCodeLists(currentCode, scene.secretCode))
                {
                    Debug.Log("Secret car unlocked! card: " + scene.name);

                    UICardsMenu.UnlockCard(scene);
                    this.cardsMenu.InstantiateAllCards();
                    this.cardUnlockedScreen.EnableScreen(scene.UICardPrefab, () => { });
                    break;
                }
            }
        }
        else if (Time.time >= lastTouchTime + resetDelay && currentCode.Count > 0)
        {
            // This runs only on frames without a new tap; with resetDelay 2, a two-second pause
            // empties the code.
            currentCode.Clear();
        }
    }

    bool CompareCodeLists(List<int> codeA, int[] codeB)
    {
        if (codeA.Count != codeB.Length)
            return false;
        for (int i = 0; i < codeA.Count; i++)
        {
            if (codeA[i] != codeB[i])
                return false;
        }
        return true;
    }

    /// <summary>
    /// Screen positions are in pixels from the bottom left, so y at or above half is the top; e.g.
    /// (800, 300) on a 1080×1920 screen gives (0.74, 0.16), bottom right, 3. Points on a midline go
    /// to the right or top.
    /// </summary>
    int GetCurrentTouchId(Vector2 touchPos)
    {
        //0 = Top Left
        //1 = Top Right
        //2 = Bottom Left
        //3 = Bottom Right

        touchPos.x /= Screen.width;
        touchPos.y /= Screen.height;

        if (touchPos.x >= 0.5f)
        {
            if (touchPos.y >= 0.5f)
            {
                return 1;
            }
            else
            {
                return 3;
            }
        }
        else
        {
            if (touchPos.y >= 0.5f)
            {
                return 0;
            }
            else
            {
                return 2;
            }
        }
    }
    Vector2 GetTouchPos(out bool touching)
    {
        // Only the first touch is read, and touching is true only on the frame it begins, so a
        // held finger adds one entry.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touching = true;
            }
            else
            {
                touching = false;
            }

            return Input.GetTouch(0).position;
        }

        touching = false;
        return Vector2.zero;
    }

    /// <summary>
    /// Maps . / space - to the digits 0, 1, 2, 3 one for one and leaves other characters as they
    /// are; e.g. ".- /" becomes "0321", digits in the same range as the quadrant ids.
    /// </summary>
    public static string MorseDecoder(string value)
    {
        char[] charArray = value.ToCharArray();
        for (int i = 0; i < charArray.Length; i++)
        {
            var c = value[i];
            switch (c)
            {
                case '.':
                    charArray[i] = '0';
                    break;
                case '/':
                    charArray[i] = '1';
                    break;
                case ' ':
                    charArray[i] = '2';
                    break;
                case '-':
                    charArray[i] = '3';
                    break;
                default:
                    break;
            }
        }
        return new string(charArray);
    }
}
