/*
 * Draws a ring arc as a UI mesh whose length follows progress from 0 to 1, starting at the top and
 * sweeping clockwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICircleProgress : Graphic
{
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float m_progress;

    public float radius = 100f;
    public float width = 10f;
    public int points = 100;

    public float progress
    {
        get
        {
            return m_progress;
        }

        set
        {
            // The value goes through SetVerticesDirty so that the UI rebuilds the mesh.
            m_progress = value;
            SetVerticesDirty();
        }
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // points also sets how many segments make a full circle, and it is never less than 3.
        if (points <= 3)
            points = 3;

        vh.Clear();

        // With points 100 and progress 0.25 this gives 25 segments, so the loop adds 26 vertex
        // pairs spanning 0 to 90 degrees; progress 0 adds one pair and no triangles.
        int activePoints = Mathf.RoundToInt(points * progress);

        UIVertex vertex = UIVertex.simpleVert;

        Quaternion currentRotation = Quaternion.identity;
        Vector2 currentRotatedDir = Vector2.zero;
        Vector2 currentPos = Vector2.zero;
        float currentWidth = width / 2f;

        int currentVertex = 0;

        for (int i = 0; i <= activePoints; ++i)
        {
            float p = (float)i / (float)points;
            currentRotation = Quaternion.Euler(0, 0, -360f * p);
            currentRotatedDir = currentRotation * Vector2.up;
            currentPos = currentRotatedDir * radius;

            vertex.position = currentPos - currentRotatedDir * currentWidth;
            vertex.color = color;
            vh.AddVert(vertex);

            vertex.position = currentPos + currentRotatedDir * currentWidth;
            vertex.color = color;
            vh.AddVert(vertex);

            // Step i owns vertices 2i (inner) and 2i+1 (outer), and each later step joins them to
            // the previous pair with two triangles.
            currentVertex = i * 2;

            if(i > 0)
            {
                vh.AddTriangle(currentVertex - 2, currentVertex, currentVertex - 1);
                vh.AddTriangle(currentVertex + 1, currentVertex - 1, currentVertex); 
            }
        }
    }
}
