/*
 * Empty component: its Start and Update callbacks do nothing.
 */
using UnityEngine;

public class ClassicMap : MonoBehaviour
{
    #region Unity Callbacks
    void Start() {}

    void Update() {}
    #endregion
}
