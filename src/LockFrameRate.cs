using UnityEngine;

public class LockFrameRate : MonoBehaviour {
    private static LockFrameRate instance;

    void Awake()
    {
        // Only the first instance survives scene loads; later copies destroy themselves.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Set every frame, so any other change to the target frame rate lasts at most one frame.
        Application.targetFrameRate = 60;
	}
}
