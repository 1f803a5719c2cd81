/*
 * Smooths the device accelerometer, keeps a short history of it for an on-screen graph, and checks
 * the ball's height against a target height each frame. Difficulty rises linearly with time since
 * Start and scales how far KickBall scatters the next ball target. The target height comes from
 * reachCurve, sampled by how far this object is from that target. A ball below the lower fraction
 * of that height ends the game. Teste sets a rigidbody's velocity for a launch at a fixed angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl2 : MonoBehaviour
{
    public BallAttributes ball;

    public AnimationCurve reachCurve;

    [Serializable]
    public class KickCommand
    {
        public AnimationCurve zCurve;
        [Tooltip("In seconds")]
        public float length;
    }
    public KickCommand kickUp;


    [Serializable]
    public class AroundCommand
    {
        public AnimationCurve zCurve;
        public AnimationCurve xCurve;
        [Tooltip("In seconds")]
        public float length;
    }
    public AroundCommand aroundInside;
    public AroundCommand aroundOutside;

    public float smoothness = 0.1f;
    [Tooltip("In seconds")]
    public float maxLength = 1;
    public bool debug = true;
    public float minKickHeight = 0.5f;
    public float maxKickHeight = 1f;
    /// <summary>
    /// These are multipliers of the height from reachCurve: below the min fraction the ball counts
    /// as dropped, and above the max fraction Update checks nothing more.
    /// </summary>
    public float minHeightToKick = 0.1f;
    public float maxHeightToKick = 0.5f;

    public float distanceToMaxDifficulty = 120;
    public float maxReach = 1.5f;

    Vector3 lastInput;
    Vector2 ballTarget;

    float currentDifficulty;
    float startTime;

    void Start()
    {
        ballTarget = Vector2.zero;
        currentDifficulty = 0;
        startTime = Time.time;
    }

    List<Vector4> points = new List<Vector4>();
    // Update is called once per frame
    void Update()
    {
        // Difficulty is not clamped: with distanceToMaxDifficulty 120 it is 0.5 after 60 seconds
        // and keeps rising past 1 after 120.
        currentDifficulty = (Time.time - startTime) / distanceToMaxDifficulty;
        // Exponential smoothing: each frame lastInput moves Time.deltaTime / smoothness of the way
        // toward the raw reading, e.g. 0.016 / 0.1 = 16% at 60 fps.
        lastInput = lastInput + (Input.acceleration - lastInput) * (Time.deltaTime / smoothness);
        // The debug graph's samples of the last maxLength seconds, with their time in w.
        points.Add(new Vector4(lastInput.x, lastInput.y, lastInput.z, Time.time));
        points.RemoveAll(p => Time.time - p.w > maxLength);
        var distance = Vector2.Distance(transform.position, ballTarget);
        // Near the target this samples the curve's end at 1, and at maxReach or farther its start
        // at 0; e.g. distance 0.75 with maxReach 1.5 samples 0.5.
        var requestedYHeight = reachCurve.Evaluate(1 - Mathf.Clamp01(distance / maxReach));
        if (ball.transform.position.y < requestedYHeight * minHeightToKick)
        {
            GameOver();
            return;
        }
        if (ball.transform.position.y > requestedYHeight * maxHeightToKick)
        {
            return;
        }
    }

    void GameOver()
    {

    }

    void KickBall()
    {
        // Offsets lie within ±currentDifficulty on each axis, so at difficulty 0 the target stays
        // at the origin.
        ballTarget.x = UnityEngine.Random.Range(-1f, 1f) * currentDifficulty;
        ballTarget.y = UnityEngine.Random.Range(-1f, 1f) * currentDifficulty;

        var height = UnityEngine.Random.Range(minKickHeight, maxKickHeight);
        // Upward speed that rises exactly the chosen height, from v² = 2gh; gravity.y is negative,
        // hence the minus. With g 9.81 and height 1 this is about 4.43.
        var v0 = Mathf.Sqrt(2 * -Physics.gravity.y * height) * Vector3.up;
        ball.KickBall(v0);
    }

    public void Debug(bool value)
    {
        this.debug = value;
    }

    public void SetSmoothness(float value)
    {
        var min = 0.05f;
        var max = 1f;
        // Maps a 0–1 slider value to 0.05–1 seconds, e.g. 0.5 gives 0.525.
        smoothness = min + (max - min) * value;
    }

    void Teste(Vector3 p, float initialAngle, Rigidbody obj)
    {

        float gravity = Physics.gravity.magnitude;
        // Selected angle in radians
        float angle = initialAngle * Mathf.Deg2Rad;

        // Positions of this object and the target on the same plane
        Vector3 targetPos = new Vector3(p.x, 0, p.z);
        Vector3 position = new Vector3(transform.position.x, 0, transform.position.z);

        // Planar distance between objects
        float distance = Vector3.Distance(targetPos, position);
        // Distance along the y axis between objects
        float yOffset = transform.position.y - p.y;

        // Launch speed at the given angle that covers both the planar distance and the height
        // difference, from the projectile trajectory solved for speed.
        float initialVelocity = (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2)) / (distance * Mathf.Tan(angle) + yOffset));

        Vector3 velocity = new Vector3(0, initialVelocity * Mathf.Sin(angle), initialVelocity * Mathf.Cos(angle));

        // Rotate our velocity to match the direction between the two objects
        float angleBetweenObjects = Vector3.Angle(Vector3.forward, targetPos - position) * (p.x > transform.position.x ? 1 : -1);
        // Vector3.Angle is unsigned, so the target's side on x gives the turn about the up axis
        // its sign.
        Vector3 finalVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;

        // Fire!
        obj.velocity = finalVelocity;
    }

    void OnGUI()
    {
        if (!debug)
            return;

        var time = Time.time;
        var multiplier = 0.1125f;
        for (int i = 0; i < points.Count - 1; i++)
        {
            // Horizontal position comes from a sample's age: the newest sits at 1 on the right,
            // and a sample maxLength old sits at 0.
            var t0 = 1 - (time - points[i].w) / maxLength;
            var t1 = 1 - (time - points[i + 1].w) / maxLength;
            // GL.LoadOrtho coordinates run 0–1 from the bottom left; x, y and z get bands at a
            // quarter, half and three quarters of the height, and a reading of 1 shifts a line by
            // 0.1125 of the screen.
            SensorTest.DrawLine(new Vector2(t0, 0.25f + points[i].x * multiplier),
                new Vector2(t1, 0.25f + points[i + 1].x * multiplier), Color.red);
            SensorTest.DrawLine(new Vector2(t0, 0.25f * 2 + points[i].y * multiplier),
                new Vector2(t1, 0.25f * 2 + points[i + 1].y * multiplier), Color.green);
            SensorTest.DrawLine(new Vector2(t0, 0.25f * 3 + points[i].z * multiplier),
                new Vector2(t1, 0.25f * 3 + points[i + 1].z * multiplier), Color.blue);
        }
    }

}
