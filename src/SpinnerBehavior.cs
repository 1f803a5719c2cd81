/*
 * Each physics step eases spin speed toward a value that rises with GameBehavior.points, levels
 * the spinner faster near the kick height, and spins spinnerBody at that speed.
 */
using UnityEngine;

public class SpinnerBehavior : MonoBehaviour
{
    #region Variables
    public Transform spinnerBody;
    GameBehavior gameBehavior;
    float currentRpm;
    public int minRpm = 30;
    public int maxRpm = 1000;
    /// <summary>
    /// The tilt eases by fixedDeltaTime / lerp per step, scaled by a factor that is 1 at or below
    /// maxHeight2Kick and falls to 0 at 0.5 above it.
    /// </summary>
    public float lerp = 0.1f;
    #endregion
    #region Unity Callbacks
    void Start()
    {
        gameBehavior = GameBehavior.instance;
    }

    /// <summary>
    /// Target rpm is minRpm plus points/200 of the range, e.g. 100 points gives 30 + 0.5 * 970 =
    /// 515; above 200 points it passes maxRpm. The body turns rpm/60*360 degrees per second.
    /// </summary>
    void FixedUpdate()
    {
        // update rotation:
        currentRpm = Mathf.Lerp(currentRpm, minRpm + ((GameBehavior.points / 200f) * (maxRpm - minRpm)), Time.fixedDeltaTime);

        // calc close influence:
        float closeInfluence = 1f - Mathf.Clamp01((transform.position.y - gameBehavior.maxHeight2Kick) / 0.5f);

        // set inclination:
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Vector3.up) * Quaternion.Euler(90f, 0f, 0f), Time.fixedDeltaTime / lerp * closeInfluence);

        // rotates spiner body:
        spinnerBody.Rotate(new Vector3(0f, (currentRpm / 60f * 360f) * Time.fixedDeltaTime, 0f));
    }
    #endregion
}
