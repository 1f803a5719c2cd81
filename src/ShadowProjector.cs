/*
 * Detaches from its hierarchy and follows the root object's x and z at height 0 with a fixed
 * rotation, in the update loop picked by update.
 */
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{
    #region Nested Classes/Structures
    public enum Updates
    {
        Normal, Fixed, Late
    }
    #endregion
    #region Variables
    public Updates update;
    Transform target;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        // The root is read before unparenting, after which transform.root would be this object
        // itself.
        target = transform.root;

        transform.parent = null;
        transform.rotation = Quaternion.identity;
    }

    void Update()
    {
        if(update == Updates.Normal)
            UpdateShadow();
    }

    void LateUpdate()
    {
        if(update == Updates.Late)
            UpdateShadow();
    }

    void FixedUpdate()
    {
        if(update == Updates.Fixed)
            UpdateShadow();
    }
    #endregion
    #region Private Methods
    void UpdateShadow()
    {
        Vector3 pos = target.position;
        pos.y = 0;
        transform.position = pos;
    }
    #endregion
}
