/*
 * Turns toward the main camera each frame, covering deltaTime / lerp of the remaining turn; frames
 * with no main camera are skipped.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public float lerp = 1f;

    void Update()
    {
        Transform target = Camera.main != null ? Camera.main.transform : null;

        if(target != null)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime / lerp);
        }
    }
}
