/*
 * Moves a pointer up and down its parent's height. It runs star particles near the top and trash
 * particles near the bottom, stronger toward each end, and pauses them in between.
 */
using UnityEngine;

public class StyleIndicatorAnimation : MonoBehaviour
{

    public RectTransform pointer;
    public float pointerAnimationLength = 3;

    public UIParticleSystem starParticle;
    public UIParticleSystem trashParticle;

    public int maxParticleOverTime = 40;

    RectTransform pointerParent;

    float movimentArea;

    // Use this for initialization
    void Start()
    {
        pointerParent = (RectTransform)pointer.parent;
        movimentArea = pointerParent.sizeDelta.y;
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong climbs from 0 to pointerAnimationLength and back, so one round trip takes twice
        // that, 6 seconds by default.
        float normalizedY = Mathf.PingPong(Time.time, pointerAnimationLength) / pointerAnimationLength;
        var newPos = pointer.anchoredPosition;
        newPos.y = movimentArea * normalizedY;
        pointer.anchoredPosition = newPos;

        if (normalizedY >= 0.7f)
        {
            if (!starParticle.isPlaying || !starParticle.emitting)
                starParticle.Play();
            // The rate rises from a floor of 2 at 0.7 to the max at the top; e.g. 0.85 gives 0.15
            // / 0.3 × 40 = 20.
            starParticle.rateOverTime = (int)Mathf.Clamp((normalizedY - 0.7f) / 0.3f * maxParticleOverTime, 2, maxParticleOverTime);
        }
        else if (starParticle.isPlaying)
        {
            starParticle.PauseEmission();
        }


        if (normalizedY <= 0.3f)
        {
            if (!trashParticle.isPlaying || !trashParticle.emitting)
                trashParticle.Play();

            // Mirror of the star rate: 0.15 gives (1 − 0.5) × 40 = 20, reaching the max at the
            // bottom.
            trashParticle.rateOverTime = (int)Mathf.Clamp((1 - normalizedY / 0.3f) * maxParticleOverTime, 2, maxParticleOverTime);
        }
        else if (trashParticle.isPlaying)
        {
            trashParticle.PauseEmission();
        }
    }
}
