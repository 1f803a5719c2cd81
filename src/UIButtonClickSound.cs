/*
 * Plays one shared click sound whenever an object with this component is clicked. The first click
 * creates a persistent AudioSource that survives scene loads and is reused by every instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonClickSound : MonoBehaviour, IPointerClickHandler
{
    static AudioSource audioSource;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (audioSource == null)
        {
            GameObject go = new GameObject("Button Click Sound");
            DontDestroyOnLoad(go);
            audioSource = go.AddComponent<AudioSource>();
            audioSource.clip = Resources.Load<AudioClip>("Sounds/UI Button Click");
            audioSource.outputAudioMixerGroup = GameSettings.MainSettings.UISoundfxGroup;
        }

        // Play restarts the clip, so rapid clicks cut each other off instead of overlapping.
        audioSource.Play();
    }
}
