/*
 * Simulates and draws a simple 2D particle effect inside a UI canvas as a Graphic. Each particle's
 * state is spread over eight parallel lists that are added to, removed from and cleared together,
 * so one index means the same particle in every list. Update or FixedUpdate passes elapsed time to
 * UpdateParticles. That method emits new particles, then advances and expires them at most
 * updatesPerSecond times a second, and marks the vertices dirty so OnPopulateMesh rebuilds one
 * rotated, textured quad per particle. Play, Pause, PauseEmission, Stop and Restart set the
 * isPlaying and emitting flags that gate this loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIParticleSystem : Graphic
{
    /// <summary>
    /// Emission cone: each particle starts moving along direction, turned by up to half of angle
    /// degrees either way.
    /// </summary>
    [System.Serializable]
    public struct Shape
    {
        public Vector2 direction;
        public float angle;

        public Shape(Vector2 direction, float angle)
        {
            this.direction = direction;
            this.angle = angle;
        }
    }

    public Texture mainTexture;
    public float duration = 1f;
    public bool playOnEnabled;
    public int pixelsPerUnit = 100;
    public bool loop = true;
    public bool useFixedUpdate = true;
    public bool randomInitialRotation = true;
    public float lifeTimeMin = 0.5f;
    public float lifeTimeMax = 1f;
    public float sizeMin = 0.1f;
    public float sizeMax = 0.15f;
    public float velocityMin = 0.5f;
    public float velocityMax = 1f;
    public Vector3 minAngularVelocity = new Vector3(0f, 0f, 90f);
    public Vector3 maxAngularVelocity = new Vector3(0f, 0f, 180f);
    public int rateOverTime = 100;
    public int maxParticles = 300;
    public int updatesPerSecond = 24;
    public Vector2 gravity = new Vector2(0f, -9.81f);
    public AnimationCurve velocityCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 1f), new Keyframe(1f, 0.3f) });
    public AnimationCurve colorAlphaCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 1f), new Keyframe(1f, 0f) });
    public Color[] startColors = new Color[] { Color.white };
    public Shape shape = new Shape(Vector2.up, 45f);

    /// <summary>
    /// Playing time spent emitting; it is checked against duration when loop is off and reset by
    /// Stop.
    /// </summary>
    [System.NonSerialized]
    public float timeEnable;

    /// <summary>
    /// Time since the last batch was emitted; it resets only when at least one particle spawns, so
    /// fractional particles carry over to later calls.
    /// </summary>
    private float emissionTime;
    /// <summary>
    /// Time gathered since the last simulation step; the whole amount is used as that step's delta.
    /// </summary>
    private float updateDeltaTime;
    private List<Vector2> positions = new List<Vector2>();
    private List<Quaternion> rotations = new List<Quaternion>();
    private List<float> sizes = new List<float>();
    private List<Vector2> velocities = new List<Vector2>();
    private List<Vector3> angularVelocities = new List<Vector3>();
    private List<Color> colors = new List<Color>();
    private List<float> lifeTimes = new List<float>();
    private List<float> durations = new List<float>();

    public bool isPlaying { get; private set; }
    public bool emitting { get; private set; }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (playOnEnabled)
            Restart();
    }

    // Update is called once per frame
    void Update()
    {
        if (!useFixedUpdate)
            UpdateParticles(Time.deltaTime);
    }

    void FixedUpdate()
    {
        if (useFixedUpdate)
            UpdateParticles(Time.fixedDeltaTime);
    }

    public void Play()
    {
        isPlaying = true;
        emitting = true;
    }

    public void Pause()
    {
        isPlaying = false;
    }

    public void PauseEmission()
    {
        emitting = false;
    }

    /// <summary>
    /// Does nothing while not playing, so after Pause the existing particles are kept; emissionTime
    /// and updateDeltaTime are not reset here.
    /// </summary>
    public void Stop()
    {
        if (!isPlaying)
            return;
        isPlaying = false;
        timeEnable = 0;
        positions.Clear();
        rotations.Clear();
        sizes.Clear();
        velocities.Clear();
        angularVelocities.Clear();
        colors.Clear();
        lifeTimes.Clear();
        durations.Clear();
        SetVerticesDirty();
    }

    /// <summary>
    /// Because Stop returns early when paused, Restart after Pause resumes with the particles
    /// already alive.
    /// </summary>
    public void Restart()
    {
        Stop();
        Play();
    }

    public void UpdateParticles(float deltaTime)
    {
        if (!isPlaying)
            return;

        // Emission continues while emitting and either looping or still within duration;
        // timeEnable advances only inside this branch.
        if (emitting && (loop || timeEnable <= duration))
        {
            timeEnable += deltaTime;
            emissionTime += deltaTime;
            if (positions.Count < maxParticles)
            {
                // With rateOverTime 100, 0.02 s gives 2 particles; 0.005 s gives 0, and that time
                // stays in emissionTime for the next call.
                int newParticleCount = (int)(rateOverTime * emissionTime);

                if (positions.Count + newParticleCount > maxParticles)
                    newParticleCount = maxParticles - positions.Count;

                if (newParticleCount > 0)
                {
                    emissionTime = 0;
                    float angle = shape.angle / 2;
                    Vector2 direction = shape.direction.normalized;

                    for (int i = 0; i < newParticleCount; i++)
                    {
                        positions.Add(Vector2.zero);
                        // The integer Random.Range excludes its upper bound, so each Euler
                        // component falls in -180..179 degrees.
                        rotations.Add(randomInitialRotation ? Quaternion.Euler(new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), Random.Range(-180, 180))) : Quaternion.identity);
                        sizes.Add(Random.Range(sizeMin, sizeMax));
                        // A random sign times a random angle up to half the cone; with angle 45
                        // that is within ±22.5 degrees of direction, scaled by a speed between
                        // velocityMin and velocityMax.
                        velocities.Add(Quaternion.Euler(0, 0, (Random.Range(0, 2) == 0 ? -1 : 1) * Random.Range(0f, angle)) * direction * Random.Range(velocityMin, velocityMax));
                        angularVelocities.Add(new Vector3(Random.Range(minAngularVelocity.x, maxAngularVelocity.x), Random.Range(minAngularVelocity.y, maxAngularVelocity.y), Random.Range(minAngularVelocity.z, maxAngularVelocity.z)));
                        // startColors must not be empty; the integer range picks any index from 0
                        // to Length - 1.
                        colors.Add(startColors[Random.Range(0, startColors.Length)]);
                        lifeTimes.Add(Random.Range(lifeTimeMin, lifeTimeMax));
                        durations.Add(0);
                    }
                }
            }
        }
        else
        {
            // Once emission has ended, playback stops only after every particle has expired.
            if (positions.Count <= 0)
            {
                Stop();
                return;
            }
        }

        updateDeltaTime += deltaTime;
        // With 24 updates per second, a step runs only after about 0.0417 s has built up.
        if (updateDeltaTime < 1f / updatesPerSecond)
            return;

        // Sign-preserving square root of gravity, so (0, -9.81) gives (0, about -3.13).
        Vector2 acceleration = new Vector2(Mathf.Sqrt(Mathf.Abs(gravity.x)) * Mathf.Sign(gravity.x), Mathf.Sqrt(Mathf.Abs(gravity.y)) * Mathf.Sign(gravity.y));
        Color color = Color.black;
        float normalizedDuration = 0;

        for (int i = 0; i < positions.Count; ++i)
        {
            durations[i] += updateDeltaTime;

            // RemoveAt shifts later particles down one place, so --i makes the loop revisit the
            // same index.
            if (durations[i] > lifeTimes[i])
            {
                positions.RemoveAt(i);
                rotations.RemoveAt(i);
                sizes.RemoveAt(i);
                velocities.RemoveAt(i);
                angularVelocities.RemoveAt(i);
                colors.RemoveAt(i);
                lifeTimes.RemoveAt(i);
                durations.RemoveAt(i);
                --i;
            }
            else
            {
                normalizedDuration = durations[i] / lifeTimes[i];
                velocities[i] += acceleration * updateDeltaTime;
                // The velocity is scaled by velocityCurve at the particle's normalized age (1 at
                // birth down to 0.3 at death by default) and by pixelsPerUnit to get canvas units.
                positions[i] += velocityCurve.Evaluate(normalizedDuration) * velocities[i] * pixelsPerUnit * updateDeltaTime;
                rotations[i] = Quaternion.Euler(angularVelocities[i] * updateDeltaTime) * rotations[i];
                color = colors[i];
                // Only alpha follows the curve; the start color's RGB is kept.
                color.a = colorAlphaCurve.Evaluate(normalizedDuration);
                colors[i] = color;
            }
        }

        updateDeltaTime = 0;
        SetVerticesDirty();
    }

    /// <summary>
    /// Builds a quad for each particle from the corners of a unit square, scaled to size, rotated,
    /// then offset by position.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        float particleSize = 0;
        Color32 color = Color.black;
        UIVertex vertex = UIVertex.simpleVert;
        int startTris;

        vh.Clear();
        for (int i = 0; i < positions.Count; ++i)
        {
            // With size 0.1 and 100 pixels per unit, the quad is 10 units wide.
            particleSize = sizes[i] * pixelsPerUnit;
            color = colors[i];

            // v1
            vertex.position = (Vector3)((Vector2)(rotations[i] * new Vector3(-0.5f, 0.5f, 0) * particleSize) + positions[i]);
            vertex.uv0 = new Vector2(0f, 1f);
            vertex.color = color;
            vh.AddVert(vertex);

            // v2
            vertex.position = (Vector3)((Vector2)(rotations[i] * new Vector3(0.5f, 0.5f, 0) * particleSize) + positions[i]);
            vertex.uv0 = new Vector2(1f, 1f);
            vertex.color = color;
            vh.AddVert(vertex);

            // v3
            vertex.position = (Vector3)((Vector2)(rotations[i] * new Vector3(-0.5f, -0.5f, 0) * particleSize) + positions[i]);
            vertex.uv0 = new Vector2(0f, 0f);
            vertex.color = color;
            vh.AddVert(vertex);

            // v4
            vertex.position = (Vector3)((Vector2)(rotations[i] * new Vector3(0.5f, -0.5f, 0) * particleSize) + positions[i]);
            vertex.uv0 = new Vector2(1f, 0f);
            vertex.color = color;
            vh.AddVert(vertex);

            // vh was cleared and each particle adds four vertices, so this particle's vertices
            // start at i * 4; the two triangles cover the top-left/bottom-left/top-right and
            // bottom-right/top-right/bottom-left corners.
            startTris = i * 4;
            vh.AddTriangle(startTris, startTris + 2, startTris + 1);
            vh.AddTriangle(startTris + 3, startTris + 1, startTris + 2);
        }
    }

    protected override void UpdateMaterial()
    {
        // Supplies mainTexture as the texture drawn with the material.
        canvasRenderer.SetMaterial(materialForRendering, mainTexture);
    }
}
