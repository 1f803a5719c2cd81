/*
 * Switches between tabs. The selected tab's area is shown and its button background is drawn at
 * full alpha; every other tab's area is hidden and its background is halved in alpha. Start
 * applies currentTab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITabMenu : MonoBehaviour {

    [System.Serializable]
    public class Tab
    {
        public RectTransform mainArea;
        public Image buttonBackground;
    }

    public Tab[] tabs;
    public int currentTab = 0;

    // Use this for initialization
    void Start () {
        SetTab(currentTab);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void SetTab(int newTab)
    {
        
        // Indexes at or past the tab count are ignored, so the current tab stays visible.
        if (newTab >= tabs.Length)
            return;
        
        for (int i = 0; i < tabs.Length; i++)
        {
            if (i == newTab)
            {
                tabs[i].mainArea.gameObject.SetActive(true);
                SetAlpha(tabs[i].buttonBackground, 1);
            }
            else
            {
                tabs[i].mainArea.gameObject.SetActive(false);
                SetAlpha(tabs[i].buttonBackground, 0.5f);
            }
        }
    }

    void SetAlpha(Graphic graphic, float alphaPorcentage)
    {
        // The theme is applied before the alpha is scaled, because the scaling multiplies whatever
        // alpha the graphic holds at that moment.
        ThemeApplier.ApplyTheme(graphic);

        InernalUpdateAlpha(graphic, alphaPorcentage);
    }

    void InernalUpdateAlpha(Graphic graphic, float value)
    {
        Color temp = graphic.color;
        // Multiplies rather than sets the alpha: an alpha of 1 with value 0.5 becomes 0.5.
        temp.a *= value;
        graphic.color = temp;
        
    }
}
