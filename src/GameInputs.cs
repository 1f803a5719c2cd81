using UnityEngine;

/// <summary>
/// Both callbacks are empty, so adding this component has no effect.
/// </summary>
public class GameInputs : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
