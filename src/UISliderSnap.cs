/*
 * Eases the Slider on the same object toward the nearest multiple of 1/(points − 1) while the
 * pointer is not pressed. These stops match the ends of the range only when the slider runs from 0
 * to 1.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class UISliderSnap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    Slider slider;
    bool pressing = false;
    public int points = 2;
    public float lerp = 0.3f;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (pressing)
        {
            return;
        }

        // Fewer than two points would make pointsSize zero or negative, so the value is raised to
        // 2.
        if (points < 2)
            points = 2;

        int pointsSize = points - 1;

        float nearestPoint = Mathf.Round(slider.value * pointsSize) / pointsSize;
        // At 60 fps with lerp 0.3 this closes about 5.6% of the gap per frame.
        slider.value = Mathf.Lerp(slider.value, nearestPoint, Time.deltaTime / lerp);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }
}
