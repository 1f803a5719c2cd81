/*
 * Uses the Animator's "replay" bool as a short pulse: it is set on enable or by ReplayAnimation
 * and cleared again in LateUpdate.
 */
using UnityEngine;

public class UIReplayAnimation : MonoBehaviour
{
    public bool replayOnEnabled;
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        if (replayOnEnabled)
        {
            animator.SetBool("replay", true);
        }
    }

    void LateUpdate()
    {
        // Cleared every frame, so a replay request lasts only until this frame's LateUpdate.
        animator.SetBool("replay", false);
    }

    public void ReplayAnimation()
    {
        animator.SetBool("replay", true);
    }
}
