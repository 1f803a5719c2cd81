using UnityEngine;
using UnityEngine.UI;

public class SetGraphicAlpha : MonoBehaviour
{
    public bool updateOnEnable;
    public float startAlpha = 1f;

    Graphic graphic;

    void Start()
    {
        graphic = GetComponent<Graphic>();
        // Start and OnEnable each apply the alpha only in their own mode. Alpha is therefore
        // applied once at start, or on every enable from the theme's colour.
        if (!updateOnEnable)
            InernalUpdateAlpha(startAlpha);
    }

    void OnEnable()
    {
        if (graphic == null)
            graphic = GetComponent<Graphic>();
        if (updateOnEnable)
            SetAlpha(startAlpha);
    }

    public void SetAlpha(float alphaPorcentage)
    {
        // The colour is reset from the theme first because alpha is multiplied into the current
        // colour. Without the reset, calling with 0.5 twice would leave 0.25.
        ThemeApplier.ApplyTheme(graphic);
        InernalUpdateAlpha(alphaPorcentage);
    }

    public void SetAlpha(float alpha, float lerp)
    {
        Debug.LogError("Not Implemented!");
    }

    void InernalUpdateAlpha(float value)
    {
        Color c = graphic.color;
        c.a *= value;
        graphic.color = c;
    }
}
