/*
 * Adds a Rigidbody and SphereCollider in Awake, set from the public fields and a loaded bouncy
 * material; KickBall then replaces the body's velocity.
 */
using UnityEngine;

public class BallAttributes : MonoBehaviour
{
	private Rigidbody rb;
	private SphereCollider cll;
	private PhysicMaterial mat;
	public float radius = 0.09f;
	public float mass = 0.5f;
	public float bounciness = 0.5f;

	void Awake()
	{
		rb = gameObject.AddComponent<Rigidbody>();
		rb.mass = mass;
		cll = gameObject.AddComponent<SphereCollider>();
		cll.radius = radius;
		mat = Resources.Load<PhysicMaterial>("Physic Materials/Ball");
		mat.bounciness = bounciness;
		cll.material = mat;
	}

	public void KickBall(Vector3 impulse)
	{
		// Overwrites the current velocity instead of adding to it.
		rb.velocity = impulse;
	}
}
