/*
 * Keeps the last inputsLength accelerometer readings in a fixed array and draws them each GUI pass
 * as three coloured lines, one per axis. DrawLine and its lazily created material are static and
 * shared, so other scripts such as PlayerControl2 draw their graphs with them.
 */
using System;
using UnityEngine;

public class SensorTest : MonoBehaviour
{

    public int inputsLength = 200;

    static Material m_material;
    public static Material material
    {
        get
        {
            if (m_material == null)
            {
                m_material = new Material(Shader.Find("GUI/Text Shader"));
            }
            return m_material;
        }
    }


    Vector3[] accelerationInputs;

    // Use this for initialization
    void Start()
    {
        // inputsLength must be at least 1, since Update writes the last index; the buffer starts
        // zeroed, so the graph is flat until it fills.
        accelerationInputs = new Vector3[inputsLength];
    }

    // Update is called once per frame
    void Update()
    {
        // Shifts every reading one slot left, dropping the oldest at index 0 and freeing the last
        // slot for the new reading.
        Array.Copy(accelerationInputs, 1, accelerationInputs, 0, accelerationInputs.Length - 1);
        accelerationInputs[accelerationInputs.Length - 1] = Input.acceleration;
    }

    void OnGUI()
    {
        var multiplier = 0.1125f;
        for (int i = 0; i < accelerationInputs.Length - 1; i++)
        {
            // Spreads the samples evenly across the screen width, with the newest at the right.
            var normalizedX = (float)i / (accelerationInputs.Length - 1);
            var normalizedX1 = (float)(i + 1) / (accelerationInputs.Length - 1);
            DrawLine(new Vector2(normalizedX, 0.25f + accelerationInputs[i].x * multiplier),
                new Vector2(normalizedX1, 0.25f + accelerationInputs[i + 1].x * multiplier), Color.red);
            DrawLine(new Vector2(normalizedX, 0.25f * 2 + accelerationInputs[i].y * multiplier),
                new Vector2(normalizedX1, 0.25f * 2 + accelerationInputs[i + 1].y * multiplier), Color.green);
            DrawLine(new Vector2(normalizedX, 0.25f * 3 + accelerationInputs[i].z * multiplier),
                new Vector2(normalizedX1, 0.25f * 3 + accelerationInputs[i + 1].z * multiplier), Color.blue);
        }
    }

    public static void DrawLine(Vector2 a, Vector2 b, Color color)
    {
        GL.PushMatrix();
        GL.LoadOrtho();

        // The material pass must be set before GL.Begin for the lines to draw; the matrix push and
        // pop keep the ortho projection out of later drawing.
        SensorTest.material.SetPass(0);

        GL.Begin(GL.LINES);
        GL.Color(color);
        GL.Vertex(a);
        GL.Vertex(b);
        GL.End();

        GL.PopMatrix();
    }
}
