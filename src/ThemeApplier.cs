/*
 * Recolours UI graphics from the current scene's theme, choosing by each graphic's tag. Start
 * themes the whole hierarchy under this object. Other scripts can theme one graphic or a root
 * object through the static overloads. Graphics with other tags are left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeApplier : MonoBehaviour
{
    static Dictionary<string, int> m_InstanceCounter;

    // Use this for initialization
    void Start()
    {
        ApplyTheme(this.gameObject);
    }

    public static void ApplyTheme(GameObject root)
    {
        var theme = GameSettings.MainSettings.scenes[GameSettings.MainSettings.currentScene].theme;

        // Inactive children are included, so hidden panels are already themed when first shown.
        var graphics = root.GetComponentsInChildren<Graphic>(true);
        foreach (var graphic in graphics)
        {
            ApplyTheme(graphic, theme);
        }
    }

    public static void ApplyTheme(Graphic graphic)
    {
        var theme = GameSettings.MainSettings.scenes[GameSettings.MainSettings.currentScene].theme;
        ApplyTheme(graphic, theme);
    }

    public static void ApplyTheme(Graphic graphic, UITheme theme)
    {
        switch (graphic.tag)
        {
            case "ui_background":
                graphic.color = theme.backgroundColor;
                break;
            case "ui_text_0":
                graphic.color = theme.text0Color;
                break;
            case "ui_text_1":
                graphic.color = theme.text1Color;
                break;
            case "ui_panel_0":
                graphic.color = theme.panel0Color;
                break;
            case "ui_panel_1":
                graphic.color = theme.panel1Color;
                break;
            case "ui_panel_2":
                graphic.color = theme.panel2Color;
                break;
            case "ui_panel_3":
                graphic.color = theme.panel3Color;
                break;
            case "ui_outline":
                graphic.color = theme.outlineColor;
                break;
            case "ui_ball_icon":
                // A graphic tagged ui_ball_icon must be an Image, as the cast throws otherwise; it
                // gets the theme's ball sprite instead of a colour.
                var image = (Image)graphic;
                image.sprite = theme.ballImage;
                break;
            case "ui_button":
                // With a Button, the theme sets its state tints and leaves the graphic's own
                // colour; without one, the graphic is coloured directly.
                var button = graphic.GetComponent<Button>();
                if (button != null)
                {
                    // ColorBlock is a struct, so the copy is edited and assigned back; the changes
                    // take effect only with that assignment.
                    var colors = button.colors;
                    colors.normalColor = theme.buttonColor;
                    colors.highlightedColor = theme.buttonHighlightedColor;
                    colors.pressedColor = theme.buttonPressedColor;
                    colors.disabledColor = theme.buttonDisabledColor;
                    button.colors = colors;
                }
                else
                    graphic.color = theme.buttonColor;
                break;
            default:
                break;
        }
    }
}
