/*
 * Stores a UI color palette for the background, each button state, two text colors, four panels
 * and outlines, plus the ball's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITheme : ScriptableObject
{
	public Color backgroundColor;
	public Color buttonColor;
	public Color buttonHighlightedColor;
	public Color buttonPressedColor;
	public Color buttonDisabledColor;
	public Color text0Color;
	public Color text1Color;
	public Color panel0Color;
	public Color panel1Color;
	public Color panel2Color;
	public Color panel3Color;
	public Color outlineColor;

	public Sprite ballImage;
}
