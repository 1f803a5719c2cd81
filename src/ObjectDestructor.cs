/*
 * Destroys its GameObject on the first frame at least timeToDestroy seconds after Start, e.g. 0.5
 * s by default.
 */
using UnityEngine;

public class ObjectDestructor : MonoBehaviour
{
    #region Variables
    // Config
    public float timeToDestroy = 0.5f;
    // Private
    float startTime;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if(Time.time - startTime >= timeToDestroy)
            Destroy(gameObject);
    }
    #endregion
}
