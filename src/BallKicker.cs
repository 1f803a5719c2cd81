/*
 * Detects a shake from summed frame-to-frame changes of the z acceleration: rises add to
 * positiveValue and falls add to negativeValue. Once the summed fall is large enough, the summed
 * rise sets the kick strength.
 */
using UnityEngine;

public class BallKicker : MonoBehaviour
{
	
	private Rigidbody rigidbody;

	public float kickForce = 2f;
	public float minKickForce = 0.3f;
	public float maxPosToKick = 0.5f;
	public float kicksInterval = 0.5f;
	public float sensibility = 2f;

	private float oldValue;
	private float newValue;
	private float positiveValue;
	private float negativeValue;

	private float lastKickTime = 0.0f;
	void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
	}
	
	void Update()
	{
		oldValue = newValue;
		newValue = Input.acceleration.z;

		var diff = newValue-oldValue;
		if(diff > 0)
		{
			positiveValue += diff;
		}
		else
		{
			negativeValue += diff;
		}

		// With the defaults, min = 0.3/2 = 0.15 and max = 1/2 = 0.5, so a summed rise of 0.3 gives
		// posValue 0.6 and kickValue 1.2.
		var min = minKickForce / kickForce;
		var max = 1 / sensibility;

		var posValue = positiveValue / max;
		var negValue = negativeValue / max;
		if(negValue <= -min)
		{
			if(posValue >= min && transform.position.y <= maxPosToKick)
			{
				float kickValue =  Mathf.Min(kickForce*posValue, kickForce); 

				if(Time.time-lastKickTime >= kicksInterval)
				{
					lastKickTime = Time.time;
					rigidbody.velocity = Vector3.up*kickValue;
				}
			}
			
			negativeValue = 0;
			positiveValue = 0;
		}
	}
}
