/*
 * Turns the head smoothly toward the target, limited to a cone of maxAngle around its rest facing
 * relative to the character root.
 */
using System;
using UnityEngine;

public class TesteCode : MonoBehaviour
{
    public Transform characterRoot;
    public Transform head;

    public Transform target;

    public int maxAngle = 90;
    public float lerp = 0.1f;

    Quaternion initialRotation;
    float angleCos;

    void Start()
    {
        // Rest rotation of the head in the root's space, so turning the root carries the head
        // along.
        initialRotation = Quaternion.Inverse(characterRoot.rotation) * head.rotation;
    }

    void Update()
    {
        var root = characterRoot.rotation;
        var min = Mathf.Cos(maxAngle * Mathf.Deg2Rad);

        var dir = (target.position - head.position).normalized;
        dir = Quaternion.Inverse(root * initialRotation) * dir;
        // In rest space z is the cosine of the angle off forward; maxAngle 90 gives 0, which
        // pushes targets behind onto the cone's edge.
        if (dir.z < min)
        {
            dir.z = min;
            dir.Normalize();
        }

        head.rotation = Quaternion.Lerp(head.rotation, root * initialRotation * Quaternion.LookRotation(dir), Time.deltaTime / lerp);
    }
}
