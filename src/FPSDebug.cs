/*
 * Shows a smoothed frames-per-second label near the bottom-left of the screen; the first instance
 * survives scene loads and later copies destroy themselves.
 */
using UnityEngine;

public class FPSDebug : MonoBehaviour
{
	private static FPSDebug instance;
	public Color color;

	private float deltaTime;
	public float lerp = 0.1f;

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// Eases toward the latest frame time by a deltaTime/lerp fraction.
		deltaTime += (Time.deltaTime - deltaTime) * (Time.deltaTime/lerp);
	}

	void OnGUI()
	{
		if(Event.current.type == EventType.Repaint)
		{
			GUI.color = color;
			GUI.Label(new Rect(10f, (float)(Screen.height-30), 100f, 30f), string.Format("{0} FPS", (1.0f / deltaTime).ToString("0")));
		}
	}
}
