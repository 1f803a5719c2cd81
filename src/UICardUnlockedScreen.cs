/*
 * Shows a card-unlocked popup: EnableScreen stores a close callback, activates the screen, plays a
 * sound and places a copy of the card prefab under cardParent, and CloseMenu destroys that copy,
 * hides the screen and then calls the stored callback.
 */
using UnityEngine;

public class UICardUnlockedScreen : MonoBehaviour
{
    public AudioSource winnerSound;
    public Transform cardParent;
    public float cardScale = 0.5f;

    GameObject cardInstance;
    System.Action onCloseHandler;

    void Start()
    {

    }

    void Update()
    {

    }

    public void EnableScreen(GameObject cardPrefab, System.Action onCloseHandler)
    {
        this.onCloseHandler = onCloseHandler;
        gameObject.SetActive(true);
        winnerSound.Play();

        cardInstance = Instantiate(cardPrefab);
        Transform myTransform = cardInstance.transform;
        myTransform.parent = cardParent;
        myTransform.localPosition = Vector3.zero;
        myTransform.localScale = Vector3.one * cardScale;
    }

    public void CloseMenu()
    {
        Destroy(cardInstance);
        gameObject.SetActive(false);
        onCloseHandler();
    }
}
