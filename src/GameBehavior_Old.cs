using UnityEngine;

public class GameBehavior_Old : MonoBehaviour { 
	
	private static GameBehavior_Old m_instance;
	
	[HideInInspector]
	public bool leftFoot;
	[HideInInspector]
	public bool playing;
	
	public Vector3 ballStartPosition = new Vector3 (0f, 1.8f, 1f);
	
	public float ballRadius = 0.09f;
	public float cameraLerp = 0.5f;
	[Range(0f, 1f)]
	public float ballPositionInScreen = 0.7f;
	
	public float minKickHeight = 0.5f;
	public float maxKickHeight = 1f;
	
	private bool firstKick = true;
	
	public float maxReachRadius = 0.3f;
	
	public Camera camera;
	public GameObject ball;
	public GameObject character;
	public Transform cameraPosition;
	
	public float kickHeight = 0.5f;
	public float kickTime = 0.4f;
	public float aroundTheWorldTime = 1f;
	
	private Transform cameraTrans;
	
	private Rigidbody ballRig;
	private Transform ballTrans;
	
	private Animator characterAnimator;
	private CharacterBehavior characterBehavior;
	
	public TrailRenderer trailEffect;
	
	private bool kickBall;
	
	float sqrtGravity;
	
	float newKick_startTime;
	float oldKick_endTime;
	
	float kick_time;
	
	Vector2 newTargetPos;
	Vector2 oldTargetPos;
	
	float weight;
	
	public enum Moviments {
		None = 0,
		ATW_Inside = 1 << 1,
		ATW_Outside = 1 << 2,
		ChangeFoot = 1 << 3,
		UseKnee = 1 << 4
	}
	public static int[] movimentsList = new int[16];
	
	Moviments currentMoviment;
	Moviments nextMoviment;
	
	AnimationCurve atw_curve;
	
	//Called when the script instance is being loaded.
	void Awake () {
		m_instance = this;
		
		// Square root of the downward gravity magnitude, cached once; used to time the first kick
		// in StartGame.
		sqrtGravity = Mathf.Sqrt (-Physics.gravity.y);
		
		//define the height the ball will reach when do the AroundTheWord moviment (1 = same of ball radius)
		atw_curve = new AnimationCurve (
			new Keyframe(0f, 0f), 
			new Keyframe(0.2f, 1f), 
			new Keyframe (0.75f, 1f), 
			new Keyframe (1f, 3f)
		);
		
		// Smooths all four keyframes so the around-the-world height rises and falls without
		// corners.
		for (int i = 0; i < 4; i++) {
			atw_curve.SmoothTangents(i, 0.5f);
		}
	}
	
	// Use this for initialization
	void Start () {
		cameraTrans = camera.GetComponent<Transform> ();
		
		ballRig = ball.GetComponent<Rigidbody> ();
		ballTrans = ball.GetComponent<Transform> ();
		
		characterAnimator = character.GetComponent<Animator> ();
		characterBehavior = character.GetComponent<CharacterBehavior> ();
		
		PrepareNewGame ();
	}
	
	//Called every frame
	private void Update () {
		CheckKick ();
	}
	
	//Called every physics frame
	private void FixedUpdate () {
		//MOVE CAMERA
		
		//distance between camera and ball (based just in the Y axis)
		float distance = (cameraTrans.position.y - ballTrans.position.y) / cameraTrans.position.y;
		distance = Mathf.Clamp01 (distance);
		//get the camera half field of view, multiply it for the ballPositionInScreen value
		float angle = camera.fieldOfView / 2f * ballPositionInScreen * distance;
		
		//distance between camera and ball
		Vector3 posDistance = ballTrans.position - cameraTrans.position;
		
		//get the point
		Vector3 cameraLookPoint = ballTrans.position + (Vector3.Cross (posDistance, Vector3.right).normalized * (posDistance.magnitude * Mathf.Tan (angle * Mathf.Deg2Rad)));
		
		// Time.deltaTime / cameraLerp grows with frame time; at cameraLerp 0.5 and 60 fps each
		// step covers about 3% of the remaining rotation.
		cameraTrans.rotation = Quaternion.Lerp (cameraTrans.rotation, Quaternion.LookRotation (cameraLookPoint - cameraTrans.position), Time.deltaTime / cameraLerp);
	}
	
	void LateUpdate () {
		cameraTrans.position = Vector3.Lerp (cameraTrans.position, cameraPosition.position, Time.deltaTime / cameraLerp);
	}
	
	public void Kick () {
		kickBall = true;
	}
	
	public void DoMoviment (Moviments moviment) {
		nextMoviment = moviment;
	}
	
	/* GAME CONTROll */
	public void PrepareNewGame () {
		ballTrans.position = ballStartPosition;
		
		firstKick = true;
		playing = false;
		
		kick_time = kickTime;
		
		newTargetPos = new Vector2 (ballStartPosition.x, ballStartPosition.z);
		
		// Kinematic until StartGame so the ball stays at the start position instead of falling.
		ballRig.isKinematic = true;
		ballRig.velocity = Vector3.zero;
		ballRig.angularVelocity = Vector3.zero;
	}
	
	public void StartGame () {
		playing = true;
		
		ballRig.isKinematic = false;
		
		float height = ballStartPosition.y - kickHeight;
		
		// The fall from rest takes sqrt(2 * height / gravity): with a height of 1.3 and gravity 9.81
		// the foot starts moving about 0.51 s minus kick_time after the game starts.
		newKick_startTime = Time.time + (Mathf.Sqrt (2f * height) / sqrtGravity) - kick_time;
	}
	/* GAME CONTROll */
	
	private void CheckKick () {
		weight = 0f;
		Vector2 targetPos = new Vector2 (0f, 1f);
		
		// Before the new kick window opens the foot eases back from the last target; on the first
		// kick there is none, so weight stays 0.
		if (Time.time >= newKick_startTime) {
			weight = (Time.time - newKick_startTime) / kick_time;
			targetPos = newTargetPos;
		}
		else if (!firstKick){
			weight = 1f - ((Time.time - oldKick_endTime) / kick_time);			
			targetPos = oldTargetPos;
		}
		
		weight = Mathf.Clamp01 (weight);
		
		//Ajust foot pos and rotation
		characterBehavior.ApplyIK (AvatarIKGoal.LeftFoot, new Vector3 (
			targetPos.x, 
			kickHeight - ballRadius, 
			targetPos.y - 0.09f), 
			Quaternion.LookRotation (new Vector3 (targetPos.x, 0f, targetPos.y)), 
			weight, 
			weight
		);
		
		characterAnimator.SetFloat ("kick", weight);
		
		float maxDist = Vector2.Distance (new Vector2 (ballStartPosition.x, ballStartPosition.z), targetPos);
		// 1 when the target lies maxReachRadius from the start point on the ground plane.
		characterAnimator.SetFloat ("long_kick", maxDist / maxReachRadius);
		
		//Check if is an atw kick
		if (currentMoviment == Moviments.ATW_Inside || currentMoviment == Moviments.ATW_Outside) {
			// Reuses weight for the trick's progress, measured from the last kick over
			// aroundTheWorldTime seconds.
			weight = (Time.time - (oldKick_endTime)) /  aroundTheWorldTime;
			
			if (weight <= 1f) {
				
				int dir = 1;
				// Spin direction depends on which foot kicks and whether the trick goes inside or
				// outside.
				if ((leftFoot && currentMoviment == Moviments.ATW_Outside) 
				    || (!leftFoot && currentMoviment == Moviments.ATW_Inside)) {
					dir = -1;
				}
				
				trailEffect.transform.position 
						= ballTrans.position 
				         + Quaternion.Euler (0f, 0f, weight * 360 * dir) 
				         * -Vector3.up
				         * (ballRadius + (ballRadius * atw_curve.Evaluate (weight)));
			}
			else {
				currentMoviment = Moviments.None;
			}
		}
		
		//can't kick the ball yet
		if (ballTrans.position.y > kickHeight || Time.time < (oldKick_endTime + 0.1f)) {
			return;
		}
		
		//generate kick height randomly between min and max kick height
		float new_kickHeight = UnityEngine.Random.Range (minKickHeight, (nextMoviment == Moviments.ATW_Inside || nextMoviment == Moviments.ATW_Outside) ? minKickHeight : maxKickHeight);
		
		//generate random target
		oldTargetPos = newTargetPos;
		// Forward offset only (0..maxReachRadius in z) while x may go either side.
		newTargetPos = new Vector2 (ballStartPosition.x + UnityEngine.Random.Range (-maxReachRadius, maxReachRadius), ballStartPosition.z + UnityEngine.Random.Range (0f, maxReachRadius));
		
		
		//calc velocity on kick
		Vector3 kickVelocity = new Vector3 ();
		//kick ball up. Vy = sqrt (2 * g * height)
		kickVelocity.y = Mathf.Sqrt (2 * -Physics.gravity.y * new_kickHeight);
		//calc time for do this
		float kickTime = (new_kickHeight / (kickVelocity.y / 2)) * 2;
		//kick foward the target in the same time as above ball go up and go down
		kickVelocity.x = ((newTargetPos.x - ballTrans.position.x) / kickTime);
		kickVelocity.z = ((newTargetPos.y - ballTrans.position.z) / kickTime);
		
		//there is firsts prepareGame when is playing and can be fast
		this.kick_time = Mathf.Min (this.kickTime, kickTime / 2f);
		
		oldKick_endTime = Time.time;
		
		newKick_startTime = Time.time + kickTime - this.kick_time;
		
		ballRig.velocity = kickVelocity;
		
		// Backspin-like rotation opposite the horizontal velocity, scaled by a random integer
		// factor 10..99.
		ballRig.angularVelocity = -new Vector3 (kickVelocity.z * Random.Range (10, 100), 0f, kickVelocity.x * Random.Range (10, 100));
		
		firstKick = false;
		
		trailEffect.Clear();
		
		// The queued trick takes effect only at the moment of a kick, then the queue is cleared.
		currentMoviment = nextMoviment;
		nextMoviment = Moviments.None;
	}
	
	//Returns a Singleton
	public static GameBehavior_Old instance {
		get {
			return m_instance;
		}
	}
}
