using UnityEngine;

public class RandomActionShot : MonoBehaviour
{
    #region Nested Classes/Structures
    [System.Serializable]
    public class Action
    {
        public AudioClip audioClip;
        public int animId;
        public bool useAudio = false;
        public bool useAnimation = false;
    }
    #endregion
    #region Variables
    public AudioSource audioSource;
    public Animator animator;

    public Action[] actions;
    public float minInterval = 10f;
    public float maxInterval = 30f;
    float nextAction;
    int lastAction;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        // init:
        nextAction = Time.time + Random.Range(minInterval, maxInterval);
    }

    void LateUpdate()
    {
        if(animator != null)
        {
            // reset animation:
            animator.SetInteger("current_action", 0);
        }

        // shot random action:
        ShotAction();
    }
    #endregion
    #region Private Methods
    void ShotAction()
    {
        // check next action timer:
        if(Time.time < nextAction)
            return;

        // shot a action and verify if is not same action:
        int currentAction = Random.Range(0, actions.Length);
        if(currentAction == lastAction)
            currentAction = (int)Mathf.Repeat(currentAction + 1, actions.Length);
        lastAction = currentAction;
        var action = actions[currentAction];

        // verify is action plays audio:
        if(action.useAudio)
            audioSource.PlayOneShot(action.audioClip);

        // verify is action plays animation:
        if(action.useAnimation)
            animator.SetInteger("current_action", action.animId);

        // set next action timer:
        nextAction = Time.time + Random.Range(minInterval, maxInterval);
    }
    #endregion
}
