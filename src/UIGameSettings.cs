/*
 * Shows the stored hand, movement, difficulty and sensitivity settings as sliders and writes
 * changes straight back into MainSettings. Each two-sided slider is wrapped in SliderSelection,
 * which tints its two end images in the current theme's button color to show which side is chosen.
 * Binary settings split at 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameSettings;

public class UIGameSettings : MonoBehaviour {

    [Serializable]
    public class SliderSelection {
        public Slider slider;
        public Image rightImage;
        public Image leftImage;

        /// <summary>
        /// The chosen side is drawn opaque and the other side half transparent. With value 1, the
        /// right image gets alpha 1 and the left gets 0.5. With value 0, it is the reverse. Values
        /// in between blend linearly.
        /// </summary>
        public void Update(float value) {
            float alpha = 0.5f + 0.5f * value;
            Color color = MainSettings.scenes[MainSettings.currentScene].theme.buttonColor;
            color.a = alpha;
            rightImage.color = color;

            alpha = 0.5f + 0.5f * (1f - value);
            color.a = alpha;
            leftImage.color = color;
        }
    }

    public SliderSelection hand;
    public SliderSelection moviments;
    public SliderSelection difficulty;
    public RectTransform sensibility;
    public Slider sensibilitySlider;

    void Start () {

        // Stored before the sliders are set, so that the slider shows what is played.
        MainSettings.doMoviments = true;

        // A hand slider value of 0 means left-handed and 1 means right-handed. HandSliderChanged
        // decodes the same way, with left below 0.5.
        hand.slider.value = (MainSettings.leftHanded ? 0f:1f);
        moviments.slider.value = (MainSettings.doMoviments ? 1f:0f);
        difficulty.slider.value = (MainSettings.difficultHard ? 1f:0f);
    	sensibilitySlider.value = MainSettings.sensitivity;

    	// The tints are refreshed explicitly from the values just assigned, so the images match on
    	// the first frame.
    	hand.Update(hand.slider.value);
        moviments.Update(moviments.slider.value);
        difficulty.Update(difficulty.slider.value);
    }

    void Update () {
    }

    public void GoBack() {
    }

    public void LoadGame() {
        SceneLoader.LoadScene("Game");
    }

    public void HandSliderChanged(float value) {
        hand.Update(value);
        MainSettings.leftHanded = (value < 0.5f ? true:false);
    }

    public void MovimentsSliderChanged(float value) {
        moviments.Update(value);
        MainSettings.doMoviments =  (value < 0.5f ? false:true);
    }

    public void DifficultySliderChanged(float value) {
    	difficulty.Update(value);
        // Exactly 0.5 counts as hard.
        MainSettings.difficultHard =  (value >= 0.5f ? true:false);
    }

    public void SensitivitySliderChanged(float value) {
    	MainSettings.sensitivity = value;
    }
}
