/*
 * Eases a Scrollbar toward the nearest of `points` evenly spaced stops from 0 to 1 whenever the
 * pointer is not held on it. Awake falls back to a Scrollbar on the same object if none was
 * assigned.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class UIScrollbarSnap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Scrollbar slider;
    bool pressing = false;
    public int points = 2;
    public float lerp = 0.3f;

    void Awake()
    {
        if (slider == null)
        {
            slider = GetComponent<Scrollbar>();
        }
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

        if (points < 2)
            points = 2;

        int pointsSize = points - 1;

        // With points 3 the stops are 0, 0.5 and 1: a value of 0.7 gives Round(1.4) = 1, which
        // becomes 0.5.
        float nearestPoint = Mathf.Round(slider.value * pointsSize) / pointsSize;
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
