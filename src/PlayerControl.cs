/*
 * Kicks the ball upward when the smoothed z acceleration turns downward after a rise, using the
 * slope of that rise as the kick speed. Each reading is a point (time, z); minPos holds the last
 * point of the previous fall and maxPos the highest point since then. Both reset on every falling
 * frame. With debug on, a history buffer feeds the OnGUI plots.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public Rigidbody ball;

	[Range(0f,2f)]
	public float sensibility = 1f;
	public float sensorSmooth = 0.03f;
	public float minKickForce = 0.5f;
	public float maxKickForce = 4f;
	public float kicksInterval = 0.5f;
	public float maxPosToKick = 0.5f;

	public int inputsLength = 200;
	public bool debug;

	private Vector3[] accelerationInputs;

	private Vector2 oldPos, newPos;
	private Vector2 minPos, maxPos;

	private float lastKickTime = 0.0f;
	private Vector3 value;

	public void Debug(bool value)
	{
		debug = value;
	}

	public void ChangeSensibility(float value)
	{
		sensibility = value;
	}

	void Start()
	{
		accelerationInputs = new Vector3[inputsLength];
	}

	void Update()
	{
		value += (Input.acceleration - value) * (Time.deltaTime / sensorSmooth); 

		oldPos = newPos;
		newPos = new Vector2(Time.time, value.z);
		
		Vector2 dir = newPos-oldPos;

		if(newPos.y > maxPos.y)
		{
			maxPos = newPos;
		}

		if(dir.y < 0)
		{
			Vector2 distSub = maxPos-minPos;
			// For example, a trough of z -1 at t 1.0 and a peak of 0 at t 1.2 give a slope of 5,
			// which maxKickForce 4 caps to 4; equal times give 0, so there is no kick at the
			// default minKickForce.
			float kickForce = distSub.x != 0 ? distSub.y / distSub.x : 0;
			kickForce *= sensibility;
			kickForce = Mathf.Min(kickForce, maxKickForce);
			if(kickForce >= minKickForce)
			{
				if(Time.time-lastKickTime >= kicksInterval)
				{
					// The interval is used up here even when the ball is too high to kick.
					lastKickTime = Time.time;
					if(ball.transform.position.y <= maxPosToKick)
					{
						ball.velocity = Vector3.up * kickForce;	
					}
				}
			}

			maxPos = newPos;
			minPos = newPos;
		}

		if(debug)
		{
			// Shifts the history left by one and drops the oldest sample, so the newest sits at
			// the end.
			System.Array.Copy(accelerationInputs, 1, accelerationInputs, 0, accelerationInputs.Length - 1);
	        accelerationInputs[accelerationInputs.Length - 1] = value;
		}
	}

	private void OnGUI()
	{
		if(!debug)return;

		float height = 0.1125f;
		float startHeight = 0.25f;
		// x spans 0 to 1 across the buffer; the x, y and z traces sit around baselines of 0.25,
		// 0.5 and 0.75.
		for(int i = 0; i < accelerationInputs.Length-1; i++)
		{
			float x = i / (float) (accelerationInputs.Length-1);
			float x1 = (i+1)/(float)(accelerationInputs.Length-1);

			SensorTest.DrawLine(new Vector2(x, startHeight+accelerationInputs[i].x*height), new Vector2(x1, startHeight+accelerationInputs[i+1].x*height), Color.red);
			SensorTest.DrawLine(new Vector2(x, startHeight*2+accelerationInputs[i].y*height), new Vector2(x1, startHeight*2+accelerationInputs[i+1].y*height), Color.green);
			SensorTest.DrawLine(new Vector2(x, startHeight*3+accelerationInputs[i].z*height), new Vector2(x1, startHeight*3+accelerationInputs[i+1].z*height), Color.blue);
		}

		float heightToWidth = Screen.height/(float)Screen.width;
		Vector2 ori = new Vector3(0,0.5f);
		Vector2 dir = (newPos-oldPos).normalized;
		Vector2 dirLeft = new Vector2(-dir.y,dir.x);
		Vector2 posLineDebug = (dir*0.3f);
		posLineDebug.x *= heightToWidth;
		posLineDebug += ori;
		// The arrowhead ends sit 0.03 back from the tip along dir and 0.03 to each side, before
		// the x scaling.
		Vector2 left = dir*0.03f+dirLeft*0.03f;
		left.x *= heightToWidth;
		left = posLineDebug-left;
		Vector2 right = dir*0.03f-dirLeft*0.03f;
		right.x *= heightToWidth;
		right = posLineDebug-right;



		SensorTest.DrawLine(ori, posLineDebug, Color.gray);
		SensorTest.DrawLine(posLineDebug, left, Color.gray);
		SensorTest.DrawLine(posLineDebug, right, Color.gray);
	}
}
