/*
 * Connects a GameBehavior found through SceneSingleton to the game's UI and input. Start reads
 * GameSettings, hands three callbacks to gameBehavior and lays out the displays. Each frame,
 * Update mirrors the ball height and the conduct value into the displays, animates the target
 * command, and turns input into calls on gameBehavior: a swipe picks a movement code (1, 2, 4 or
 * 8) that DoMoviment forwards, then a kick comes either from a touch release or from a drop in the
 * filtered accelerometer z value. GameOverEvent hides the command displays and opens the game over
 * screen at once or after 3 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic; 

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Indexed by movement code; only 1, 2, 4 and 8 are true, so any other code reaching DoMoviment
	/// is dropped without being sent.
	/// </summary>
	private static bool[] validMoviments = new bool[16] 
	{ false, true, true, false, true, false, false, false, true, false, false, false, false, false, false, false };
	
	/// <summary>
	/// Start looks up the four arrow images by child name under parent, so it has to run before any
	/// of their colors are set.
	/// </summary>
	[System.Serializable]
	public class CommandsDisplay {
		public RectTransform parent;
		
		internal Image right;
		internal Image left;
		internal Image up;
		internal Image down;
		
		internal void Start () {
			right = parent.Find ("Right").GetComponent<Image> ();
			left = parent.Find ("Left").GetComponent<Image> ();
			up = parent.Find ("Up").GetComponent<Image> ();
			down = parent.Find ("Down").GetComponent<Image> ();
		}
	}
	/// <summary>
	/// Start caches the parent of the kick area mark and its height; a world height of
	/// maxBallHeight maps to that full UI height.
	/// </summary>
	[System.Serializable]
	public class BallPositionDisplay {
		public float maxBallHeight = 2f;
		public RectTransform kickAreaMark;
		public RectTransform ballIndicator;
		public Image ballImage;
		
		internal float height;
		internal RectTransform parent;
		
		internal void Start () {
			parent = (RectTransform) kickAreaMark.parent;
			height = parent.sizeDelta.y;
		}
	}
	
	
	public Canvas canvas;
	
	public GameObject startScreen;
		
	public GameObject gameOverScreen;
	public GameObject gameScreen;
	
	public CommandsDisplay commandsDisplay;
	public BallPositionDisplay ballPositionDisplay;		
	public Image rightFootImg;
	public Image leftFootImg;
	public RectTransform feetRoot;
	public Text pointsText;
	public RectTransform conductPointer;
	public UIParticleSystem starParticleEffect;
	public UIParticleSystem trashParticleEffect;
	public float conductPointerLerp = 0.5f;
	
	public RectTransform rightSide;
	public RectTransform leftSide;
	public AnimationCurve pointsAnimationCurve = new AnimationCurve(
		new Keyframe(0f, 1f), new Keyframe(0.5f, 1.5f), new Keyframe(1f, 1f)
	);
	
	public CommandsDisplay targetCommandsDisplay;
	[Tooltip("Target Commands Display Animation Curve")]
	public AnimationCurve tcdAnimationCurve = new AnimationCurve (
		new Keyframe (0f, 0f), new Keyframe (1f, 1f)
	);
	public float tcdAnimationLength = 0.3f;
	
	[Range (0.1f, 2f)]
	public float ballRadiusRatio = 1f;
	public bool debugBallRadius = false;
	
	/// <summary>
	/// Threshold that the accumulated drop of the filtered sensor value must reach to count as a
	/// kick in sensor mode.
	/// </summary>
	private float sensorForce;
	
	public float smoothness = 0.05f;
	public float minSensorForce = 0.05f, maxSensorForce = 0.2f;
	
	//GameBehavior module
	private GameBehavior gameBehavior;
	private UITheme theme;
	
	
	/// <summary>
	/// In sensor mode, x holds the frame's time step and y the smoothed acceleration z.
	/// </summary>
	Vector2 oldInput, newInput;
	
	/// <summary>
	/// Sum of the drops of the filtered value over consecutive falling frames; reset as soon as the
	/// value stops falling.
	/// </summary>
	float currentForce;
	
	Vector2 startTouchPos;
	/// <summary>
	/// Movement code chosen by the current swipe, 0 when none is selected.
	/// </summary>
	int currentMoviment;
	
	RectTransform conductPointerParent;
	
	public bool touchKickMode;
	
	float lastInputTime;
	
	bool Debug = false;
	List<Vector2> sensors = new List<Vector2> ();
	
	bool validKick = false;
	
	float points_effectStartTime;
	
	AnimationTimer tcdAnimationTimer;
	float tcdMovimentLength, conductMovimentLength;
	
	/// <summary>
	/// Copy of gameBehavior.lastKickTime, used to notice a new kick once.
	/// </summary>
	float lastKickTime;
	
	bool doMoviments;
	
	// Use this for initialization
	void Start () {
		// Sensitivity 1 gives minSensorForce and 0 gives maxSensorForce; with 0.5 and the default
		// bounds, 0.05 + 0.15 * 0.5 = 0.125.
		sensorForce = minSensorForce + ((maxSensorForce - minSensorForce) * (1f - GameSettings.MainSettings.sensitivity));
		doMoviments = GameSettings.MainSettings.doMoviments;
		
		theme = GameSettings.MainSettings.scenes [GameSettings.MainSettings.currentScene].theme;
		
		//init gameBehavior module
		gameBehavior = SceneSingleton<GameBehavior>.instance;
		// Plain assignment, so any handler stored there before is replaced.
		gameBehavior.KickEvent = KickEvent;
		gameBehavior.TradedFootEvent = TradedFootEvent;
		gameBehavior.GameOverEvent = GameOverEvent;
		
		//init all display components
		ballPositionDisplay.Start ();
		ballPositionDisplay.ballImage.sprite = GameSettings.MainSettings.scenes [GameSettings.MainSettings.currentScene].ballSprite;
		commandsDisplay.Start ();
		targetCommandsDisplay.Start ();
		targetCommandsDisplay.parent.gameObject.SetActive (false);
		// The target display slides down by the height of its grandparent during its animation.
		tcdMovimentLength = ((RectTransform) targetCommandsDisplay.parent.parent).sizeDelta.y;
		conductPointerParent = (RectTransform) conductPointer.parent;
		conductMovimentLength = conductPointerParent.sizeDelta.y;
		if (!doMoviments) {
			conductPointerParent.gameObject.SetActive (false);
			feetRoot.gameObject.SetActive (false);
		}
		
		// Needs conductPointerParent and ballPositionDisplay.parent, so it has to come after the
		// lines that set them.
		InvertDisplaysSide (GameSettings.MainSettings.leftHanded);
		
		float maxHgt2Kck = gameBehavior.maxHeight2Kick;
		if (!doMoviments) {
			maxHgt2Kck *= gameBehavior.noMovsHgt2KckMultiply;
		}
		
		// Example: minHeight2Kick 0.5, maxBallHeight 2 and height 400 give a position of 100; a
		// top of 1 gives 200, so a size of 100, and the mark is centred at 150.
		float kickMarkPos = (gameBehavior.minHeight2Kick / ballPositionDisplay.maxBallHeight) * ballPositionDisplay.height;
		float kickMarkSize = (maxHgt2Kck / ballPositionDisplay.maxBallHeight) * ballPositionDisplay.height - kickMarkPos;
		//kick zone mark configure
		ballPositionDisplay.kickAreaMark.sizeDelta = new Vector2 (ballPositionDisplay.kickAreaMark.sizeDelta.x, kickMarkSize);
		ballPositionDisplay.kickAreaMark.anchoredPosition = new Vector2 (0f, kickMarkPos + (kickMarkSize / 2));
		
		tcdAnimationTimer = new AnimationTimer (tcdAnimationLength);
		
		
		//open start screen
		startScreen.SetActive (true);
		
		pointsText.text = 0.ToString ();
	}
	
	
	//called every frame
	private void Update () {
		/*
		 * DISPLAY UPDATE
		 */
		
		//caculate current conduct
		if (doMoviments) {
			// Each frame the pointer moves the fraction deltaTime / conductPointerLerp toward
			// conduct times the track height; Vector2.Lerp clamps that fraction, so a fraction of
			// 1 or more snaps it.
			conductPointer.anchoredPosition = Vector2.Lerp (conductPointer.anchoredPosition, new Vector2 (0f, conductMovimentLength * gameBehavior.conduct), Time.deltaTime / conductPointerLerp);
			
			if (gameBehavior.conduct >= 0.7f) {
				if (!this.starParticleEffect.isPlaying || !this.starParticleEffect.emitting) {
					this.starParticleEffect.Play ();
				}
				
				// Example: conduct 0.85 gives 0.15 / 0.3 * 50 = 25 per second, clamped to between
				// 2 and 50.
				this.starParticleEffect.rateOverTime = (int) Mathf.Clamp ((gameBehavior.conduct - 0.7f) / 0.3f * 50f, 2f, 50f);
			}
			else if (this.starParticleEffect.isPlaying) {
				this.starParticleEffect.PauseEmission ();
			}
			
			if (gameBehavior.conduct <= 0.3f) {
				if (!this.trashParticleEffect.isPlaying || !this.trashParticleEffect.emitting) {
					this.trashParticleEffect.Play ();
				}
				
				// Example: conduct 0.15 gives (1 - 0.5) * 50 = 25 per second.
				this.trashParticleEffect.rateOverTime = (int) Mathf.Clamp ((1f - (gameBehavior.conduct / 0.3f)) * 50f, 2f, 50f);
			}
			else if (this.trashParticleEffect.isPlaying) {
				this.trashParticleEffect.PauseEmission ();
			}
		}
		
		//update ball height on ball position display
		ballPositionDisplay.ballIndicator.anchoredPosition = new Vector2 (0f, gameBehavior.ball.transform.position.y / ballPositionDisplay.maxBallHeight * ballPositionDisplay.height);
		
		// After game over the ball indicator keeps moving, but input and command displays are no
		// longer handled.
		if (gameBehavior.gameOver) {
			return;
		}
		
		if (doMoviments) {
			//target commands display update
			if (gameBehavior.lastKickTime != lastKickTime) {
				lastKickTime = gameBehavior.lastKickTime;
				if (gameBehavior.targetMoviment != GameBehavior.Moviments.None) {
					targetCommandsDisplay.parent.gameObject.SetActive (true);
					
					tcdAnimationTimer.startTime = Time.time;
				}
				else {
					targetCommandsDisplay.parent.gameObject.SetActive (false);
				}
			}
			
			if (gameBehavior.targetMoviment != GameBehavior.Moviments.None) {
				float time = tcdAnimationTimer.GetTime ();
				float weight = tcdAnimationCurve.Evaluate (time);
				
				Color weakColor = theme.panel3Color, strongColor = theme.panel3Color;
				weakColor.a = 0.333f * weight;
				strongColor.a = 1f * weight;
				
				Vector2 pos = targetCommandsDisplay.parent.anchoredPosition;
				// Over tcdAnimationLength, time runs from 0 to 1, moving the display from 0 down
				// to -tcdMovimentLength while the scale grows from 0.5 to 1 with the curve weight.
				pos.y = -1 * tcdMovimentLength * time;
				targetCommandsDisplay.parent.anchoredPosition = pos;
				
				targetCommandsDisplay.parent.localScale = Vector3.one * (0.5f + (0.5f * weight));
				
				int targetMoviment = (int) gameBehavior.targetMoviment;
				// Codes 1 and 2 swap arrow side with the foot, the same mapping that CheckCommands
				// uses when it picks them.
				if (!gameBehavior.leftFoot && targetMoviment == 1 || (gameBehavior.leftFoot && targetMoviment == 2))
					targetCommandsDisplay.right.color = strongColor;
				else 
					targetCommandsDisplay.right.color = weakColor;
				
				if (!gameBehavior.leftFoot && targetMoviment == 2 || (gameBehavior.leftFoot && targetMoviment == 1))
					targetCommandsDisplay.left.color = strongColor;
				else
					targetCommandsDisplay.left.color = weakColor;
				
				if (targetMoviment == 4)
					targetCommandsDisplay.up.color = strongColor;
				else
					targetCommandsDisplay.up.color = weakColor;
				
				if (targetMoviment == 8)
					targetCommandsDisplay.down.color = strongColor;
				else
					targetCommandsDisplay.down.color = weakColor;
			}
		}
		
		//change the size of points text(effect)
		float points_weight = (Time.time - points_effectStartTime) / 0.2f;
		if (points_weight <= 1f) {
			pointsText.transform.localScale = Vector3.one * pointsAnimationCurve.Evaluate (Mathf.Clamp01(points_weight));
		}
		
		//PHYSICS AND INPUT
		
		//start the game and close the start screen on the first touch
		if (!gameBehavior.playing && Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				gameBehavior.StartGame ();
				startScreen.SetActive (false);
			}
		}
		
		//make commands display and update the current moviment
		if (doMoviments && Input.touchCount > 0) {
			// Runs before the kick handling, so on the release frame DoMoviment still sees the
			// code chosen by this swipe.
			CheckCommands (true, Input.GetTouch (0).phase == TouchPhase.Began, Input.GetTouch (0).phase == TouchPhase.Ended, Input.GetTouch (0).position);
		}
		
		//call touch or sensor version
		if (touchKickMode) {
			
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					CheckTouchKick (Input.GetTouch(0).position);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					DoMoviment ();
					TouchKick ();
				}
			}
			
		}
		else {
			//shift input pos
			oldInput = newInput;
			
			//test with z sensor (device position z)
			newInput = newInput + new Vector2 (0f, (Input.acceleration.z - oldInput.y) * (Time.deltaTime / smoothness));
			
			//store the time elapsed since the last input
			newInput.x = Time.time - lastInputTime;
			// Next frame's newInput.x is measured from here.
			lastInputTime = Time.time;
			
			
			// Keeps about the last 2 seconds of samples, removing at most two of the oldest each
			// frame.
			if (Debug) {
				sensors.Add (newInput);
			
				float timeCount = 0f;
				
				foreach (Vector2 v in sensors) {
					timeCount += v.x;
				}
				
				if (timeCount > 2f) {
					timeCount -= sensors [0].x;
					sensors.RemoveAt (0);
				}
				
				if (timeCount > 2f) {
					sensors.RemoveAt (0);
				}
			}
			
			// Example: drops of 0.05, 0.04 and 0.06 add up to 0.15; on the first frame without a
			// drop this is at least 0.125, so a kick is sent, and the sum is cleared in both
			// cases.
			if ((newInput.y - oldInput.y) < 0) {	
				currentForce += Mathf.Abs (newInput.y - oldInput.y);
			}
			else {
				if (currentForce >= sensorForce) {
					// The chosen movement is handed over before the kick is requested.
					DoMoviment ();
					gameBehavior.Kick ();
					currentForce = 0f;
				}
				else {
					currentForce = 0f;
				}
			}
		}
	}
	
	/// <summary>
	/// In the editor, draws a line from the ball's screen position to the right, as long as its
	/// estimated on-screen radius; both ends are divided by the screen size.
	/// </summary>
	void OnGUI () {
		//DEBUG BALL RADIUS
		if (debugBallRadius && Application.isEditor) {
			 
			Vector2 gBPos;
			// Radius over distance times tan of half the field of view is the ball's share of half
			// the view height; it is scaled by ballRadiusRatio, 800 and the canvas scale.
			float gBRaio = (gameBehavior.ballRadius * ballRadiusRatio / (Vector3.Distance (gameBehavior.camera.transform.position, gameBehavior.ball.transform.position) * Mathf.Tan(gameBehavior.camera.fieldOfView/2 * Mathf.Deg2Rad))) * (800f * canvas.scaleFactor);
			
			gBPos = gameBehavior.camera.WorldToScreenPoint (gameBehavior.ball.transform.position);
			gBPos.x /= Screen.width;
			gBPos.y /= Screen.height;
			
			Vector2 gBRaio2 = Vector2.right * gBRaio;
			gBRaio2.x /= Screen.width;
			gBRaio2.y /= Screen.height;
			gBRaio2 += gBPos;
			
			SensorTest.DrawLine (gBPos, gBRaio2, Color.white);
		}
		
		//DEBUG
		if (Debug) {
			
			//SensorInput
			float time_count = 0f;
			float middle_v = 0.5f;
			float scale = 0.2f; 
			
			// Each step moves x by half the next sample's time step and plots y as 0.5 + value *
			// 0.2.
			for (int i = 0; i < sensors.Count - 1; i++) {
				float start_t = time_count;
				float end_t = time_count + (sensors [i + 1].x / 2f);
				time_count += sensors [i + 1].x / 2;
				
				SensorTest.DrawLine (new Vector2 (start_t, middle_v + sensors [i].y * scale), new Vector2 (end_t, middle_v + sensors [i + 1].y * scale), Color.blue);
			}
			
			float mean_v = 0f;
			foreach (Vector2 v2 in sensors) {
				mean_v += v2.y;
			}
			mean_v /= sensors.Count;
			middle_v += scale * mean_v;
			
			SensorTest.DrawLine (new Vector2 (0f, middle_v), new Vector2 (1f, middle_v), Color.grey);
			SensorTest.DrawLine (new Vector2 (0f, middle_v + scale), new Vector2 (1f, middle_v + scale), Color.grey);
		}
	}
	
	/// <summary>
	/// Right-handed, the conduct pointer is anchored bottom-right at x -16; left-handed, the sides
	/// swap, it is anchored bottom-left at x 16 and mirrored with scale -1.
	/// </summary>
	public void InvertDisplaysSide (bool leftHanded) {
		RectTransform right = rightSide, left = leftSide;
		
		Vector2 anchorMax = Vector2.right, anchorMin = Vector2.right;
		int cPoiAnchoredX = -16, sca = 1;
		
		if (leftHanded) {
			right = leftSide;
			left = rightSide;
			
			anchorMin = Vector2.zero;
			anchorMax = Vector2.zero;
			cPoiAnchoredX = 16;
			sca = -1;
		}
		
		//conduct pointer edit
		conductPointerParent.parent = right;
		conductPointerParent.anchorMin = anchorMin;
		conductPointerParent.anchorMax = anchorMax;
		conductPointerParent.anchoredPosition = new Vector2 (cPoiAnchoredX, conductPointerParent.anchoredPosition.y);
		
		conductPointerParent.localScale = new Vector3 (sca, 1f, 1f);
		
		
		//ball indicator edit
		ballPositionDisplay.parent.parent = left;
		// 1 - anchorMin.x puts the ball display on the edge opposite the conduct pointer, with the
		// opposite offset.
		ballPositionDisplay.parent.anchorMin = new Vector2 (1 - anchorMin.x, 0f);
		ballPositionDisplay.parent.anchorMax = new Vector2 (1 - anchorMin.x, 0f);
		ballPositionDisplay.parent.anchoredPosition = new Vector2 (-cPoiAnchoredX, ballPositionDisplay.parent.anchoredPosition.y);
		
		ballPositionDisplay.parent.localScale = new Vector3 (sca, 1f, 1f);
	}
	
	/// <summary>
	/// The active foot gets the full theme color and the other foot a third of its alpha.
	/// </summary>
	void UpdateFeetDisplay () {
		Color weakColor = theme.panel3Color, strongColor = theme.panel3Color;
		weakColor.a = 0.333f;
	
		if (gameBehavior.leftFoot) {
			rightFootImg.color = weakColor;
			leftFootImg.color = strongColor;
		}
		else {
			rightFootImg.color = strongColor;
			leftFootImg.color = weakColor;
		}
	}
	
	//event called when the player kick the ball
	public void KickEvent (GameBehavior.Moviments moviment, GameBehavior.Moviments targetMoviment) {
		points_effectStartTime = Time.time;
		
		pointsText.text = GameBehavior.points.ToString ();
	}
	
	//event called when the player trade the foot
	public void TradedFootEvent (GameBehavior.Side side) {
		UpdateFeetDisplay ();
	}
	
	public void GameOverEvent (bool conduct) {
		//deactive displays
		commandsDisplay.parent.gameObject.SetActive (false);
		targetCommandsDisplay.parent.gameObject.SetActive (false);
		// Drops a pending swipe so nothing is forwarded after game over.
		currentMoviment = 0;
		
		
		//open game over screen
		if (conduct) {
			// Invoke finds GameOver by its name, so renaming that method needs this string changed
			// too.
			Invoke ("GameOver", 3f);
		}
		else {
			GameOver ();
		}
	}
	
	void GameOver () {
		gameScreen.SetActive (false);
		gameOverScreen.SetActive (true);
	}
	
	//validate the condition to kick touch mode
	void CheckTouchKick (Vector2 touchPosition) {
		// Any touch start arms a kick; TouchKick uses it up on release, so one touch gives at most
		// one kick.
		validKick = true;
	}
	//try to kick the ball in touch mode
	void TouchKick () {
		if (validKick) {
			gameBehavior.Kick ();
			validKick = false;
		}
	}
	
	/*
	 *	DISPLAY CONTROLLS
	 */
	
	Color ChangeColorAlpha (Color color, float alpha) {
		color.a = alpha;
		
		return color;
	}
	
	void DoMoviment () {
		// 0 means no swipe was chosen.
		if (currentMoviment == 0) {
			return;
		}
		
		if (validMoviments [currentMoviment]) {
			gameBehavior.DoMoviment ((GameBehavior.Moviments) currentMoviment);
		}
		
		// Cleared after forwarding so a movement is sent once per swipe.
		currentMoviment = 0;
	}
	
	//control the display render states, and the enabled commands
	void CheckCommands (bool pressing, bool began, bool ended, Vector2 screenPosition) {
		if (began) {
			// A new touch clears the last choice and the display is shown where the finger went
			// down.
			currentMoviment = 0;
			
			commandsDisplay.parent.gameObject.SetActive (true);
			commandsDisplay.parent.position = screenPosition;
			
			startTouchPos = screenPosition;
		}
		else if (ended) {
			commandsDisplay.parent.gameObject.SetActive (false);		
		}
		else if (pressing) {
			Vector2 dir = screenPosition - startTouchPos;
			// A swipe must reach 60 reference UI units; below that nothing changes, and once
			// chosen a direction is kept even if the finger moves back.
			bool enough = dir.magnitude >= (60f * canvas.scaleFactor);
			
			//show/select the commands
			//right
			if (Vector2.Angle (Vector2.right, dir) < 45 && enough) {
				// Right gives 1 for the right foot and 2 for the left; left does the opposite.
				currentMoviment = gameBehavior.leftFoot ? 2 : 1;
			}
			
			//left
			if (Vector2.Angle (-Vector2.right, dir) < 45 && enough) {
				currentMoviment = gameBehavior.leftFoot ? 1 : 2;
			}
			
			//up
			if (Vector2.Angle (Vector2.up, dir) < 45 && enough) {
				currentMoviment = 4;
			}
			
			//down
			if (Vector2.Angle (-Vector2.up, dir) < 45 && enough) {
				currentMoviment = 8;
			}
			
			
			Color weakColor = theme.panel3Color, strongColor = theme.panel3Color;
			weakColor.a = 0.333f;
			strongColor.a = 0.666f;
			
			//update displays
			if (!gameBehavior.leftFoot && currentMoviment == 1 || (gameBehavior.leftFoot && currentMoviment == 2))
				commandsDisplay.right.color = strongColor;
			else 
				commandsDisplay.right.color = weakColor;
			
			if (!gameBehavior.leftFoot && currentMoviment == 2 || (gameBehavior.leftFoot && currentMoviment == 1))
				commandsDisplay.left.color = strongColor;
			else
				commandsDisplay.left.color = weakColor;
			
			if (currentMoviment == 4)
				commandsDisplay.up.color = strongColor;
			else
				commandsDisplay.up.color = weakColor;
			
			if (currentMoviment == 8)
				commandsDisplay.down.color = strongColor;
			else
				commandsDisplay.down.color = weakColor;
		}
	}
	
	//called on the settings page
	public void SetTouchKick (bool value) {
		touchKickMode = value;
	}
	
	public void SetDebug (bool value) {
		Debug = value;
	}
	
	public void SetSmoothness (float value) {
		float min = 0.05f, max = 1f;
		
		// Maps 0 to 1 onto 0.05 to 1; 0.5 gives 0.525.
		smoothness = min + ((max - min) * value);
	}
	
	public void SetMinForce (float value) {
		// Sets the threshold directly, without the sensitivity mapping used in Start.
		sensorForce = value;
	}
	
	/*
	 *	OTHERS FUNCTIONS
	 */
	 
	//called by replay button in gameover
	public void RestartGame () {
		gameBehavior.PrepareNewGame ();
		pointsText.text = 0.ToString ();
			
		startScreen.SetActive (true);
		gameScreen.SetActive (true);
		
		//note: replay sounds
		gameScreen.SendMessage ("ReplayAnimation", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// Gives progress from 0 to 1 since startTime over length; 0.15 s into a 0.3 s length gives
	/// 0.5, times before startTime give 0, and a length of 0 or less always gives 0.
	/// </summary>
	private class AnimationTimer {
		public float startTime, length;
		
		public AnimationTimer (float length) {
			this.length = length;
		}
		
		public float GetTime () {
			if (length <= 0f) {
				return 0f;
			}
			
			return Mathf.Clamp (Time.time - startTime, 0f, this.length) / this.length;
		}
	}
	
}
