/*
 * Turns phone motion into upward ball kicks by comparing a slow and a fast smoothed copy of the z
 * acceleration. Their gap grows during a jerk, and the highest gap is recorded; once the gap falls
 * more than minKickForce below that peak, a kick scaled by the peak may fire.
 */
using UnityEngine;

public class BallKick : MonoBehaviour
{
	
	private Rigidbody rigidbody;

	public float smooth0 = 1.0f;
	public float smotth1 = 0.1f;

	public float kickForce = 2f;
	public float minKickForce = 0.3f;
	public float maxPosToKick = 0.5f;
	public float kicksInterval = 0.5f;

	private float sensorMediumValue;
	private float sensorHardValue;
	private float force;
	private float currentMaxForce;
	private float lastKickTime = 0.0f;



	void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
	}
	
	void Update()
	{
		sensorMediumValue += (Input.acceleration.z - sensorMediumValue)*(Time.deltaTime/smooth0);
		sensorHardValue += (Input.acceleration.z - sensorHardValue)*(Time.deltaTime/smotth1);
		force = sensorHardValue - sensorMediumValue;
		if(force > currentMaxForce)
		{
			currentMaxForce = force;
		}
		else if(currentMaxForce - force > minKickForce)
		{
			if(transform.position.y <= maxPosToKick)
			{
				// With a peak of 0.6 and kickForce 2 this gives min(1.2, 2) = 1.2, so the ball
				// leaves upward at 1.2.
				float kickValue =  Mathf.Min(kickForce*currentMaxForce, kickForce); 
				if(kickValue >= minKickForce)
				{
					if(Time.time-lastKickTime >= kicksInterval)
					{
						lastKickTime = Time.time;
						rigidbody.velocity = Vector3.up*kickValue;
					}
				}
			}

			// The peak resets even when no kick fired, so each drop is judged once.
			currentMaxForce = 0.0f;
		}
	}
}
