/*
 * Runs one round of the ball-juggling game. Awake reads MainSettings to set difficulty and spawn
 * the ball, sky and scene. Start then resets everything through PrepareNewGame, which leaves the
 * ball frozen until StartGame turns physics on. Each accepted Kick scores the movement requested
 * through DoMoviment against the current targetMoviment, picks a new target and relaunches the
 * ball through KickBall. Update raises gravity as points grow, steers crowd audio from conduct and
 * draws the around-the-world trail, while FixedUpdate aims the camera and ends the game when the
 * ball falls below the kick window or conduct reaches zero. points, bonusTime and playingTime are
 * static, so every instance shares them.
 */
using UnityEngine;
using GameSettings;

public class GameBehavior : SceneSingleton<GameBehavior>
{
    /// <summary>
    /// The argument is true when the game ended because conduct reached zero, and false when the
    /// ball fell too low.
    /// </summary>
    public delegate void GameOverDelegate(bool condut);

    /// <summary>
    /// Chute no bola aconteceu.
    /// </summary>
    public delegate void KickDelegate(Moviments moviment, Moviments targetMoviment);
    /// <summary>
    /// Receives the movement the player had requested and the target that was asked for, both read
    /// before Kick clears them.
    /// </summary>
    public KickDelegate KickEvent;

    /// <summary>
    /// The code only checks these values for equality. TradeFoot_And_ATW swaps the foot and then
    /// plays the ATW_In animation.
    /// </summary>
    public enum Moviments
    {
        None            = 0,
        ATW_Out         = 1,
        ATW_In          = 2,
        TradeFoot_And_ATW = 4,
        TradeFoot       = 8,
    }

    public enum Side
    {
        Right = 1,
        Left = 2,
    }

    public delegate void TradedFootDelegate(Side side);

    /// <summary>
    /// O pé foi trocado.
    /// </summary>
    public TradedFootDelegate TradedFootEvent;
    public GameOverDelegate GameOverEvent;

    /// <summary>
    /// Where PrepareNewGame places the ball. Its x is the center of every kick target, and its z is
    /// the base of normal kick targets.
    /// </summary>
    public Vector3 ballStartPosition = new Vector3(0, 1.8F, 1);
    public float crowdVolume = 1.0F;

    public new Camera camera;
    /// <summary>
    /// Divides the frame time in FixedUpdate, so a smaller value makes the camera turn toward its
    /// target faster.
    /// </summary>
    public float cameraLerp = 0.5f;
    /// <summary>
    /// Share of half the vertical field of view by which the camera aims above the ball when the
    /// ball is at ground level, pushing the ball toward the lower part of the screen.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float ballPositionInScreen = 0.7f;
    
    /// <summary>
    /// Força mínima da gravidade.
    /// </summary>
    public float minGravityForce = 6;

    /// <summary>
    /// Força máxima da gravidade.
    /// </summary>
    public float maxGravityForce = 9.81F;

    /// <summary>
    /// Altura minima que a bola atinge.
    /// </summary>
    public float minKickHeight = 0.5F;

    /// <summary>
    /// Altura máxima que a bola atinge.
    /// </summary>
    public float maxKickHeight = 1.0F;

    /// <summary>
    /// Altura mínima onde o jogador pode chutar.
    /// </summary>
    public float minHeight2Kick = 0.1F;

    /// <summary>
    /// Altura máxima onde o jogador pode chutar.
    /// </summary>
    public float maxHeight2Kick = 0.9F;

    /// <summary>
    /// Multiplicador de redução de altura quando não há movimentos.
    /// </summary>
    public float noMovsHgt2KckMultiply = 0.8F;

    /// <summary>
    /// Raio máxixmo que a bola pode alcançar a partir do ponto de origem.
    /// </summary>
    public float maxReachRadius = 0.3F;

    /// <summary>
    /// Tempo entre cada chute.
    /// </summary>
    public float kickDelay = 0.3F;

    [Tooltip("Around the World animation length.")]
    public float atwAnimLength = 1.0F;

    /// <summary>
    /// Maximo de pontos para alcançar a máxima intensidade de jogo.
    /// </summary>
    public float maxDifficultyPoints = 200;

    /// <summary>
    /// Conduct lost per second while playing with movements on. At 0.03, a conduct of 0.5 with no
    /// gains lasts about 16.7 seconds.
    /// </summary>
    public float conductDecreaseSpeed = 0.03f;

    /// <summary>
    /// Efeito de trilha na execução do Around The World.
    /// </summary>
    public TrailRenderer trailEffect;

    public GameObject kickEffectPrefab;

    public AudioClip[] kickSounds;

    public AudioSource kickAudio;
    public AudioSource slashAudio;
    public AudioSource crowdCheerAudio;
    public AudioSource crowdBooAudio;

    /// <summary>
    /// Static and reset only in PrepareNewGame. Kick adds one for each accepted kick.
    /// </summary>
    public static int points { get; private set; }

    /// <summary>
    /// Scales points by the share of play time earned as bonus time. For example, 100 points with
    /// 15 bonus seconds over 60 playing seconds gives 25.
    /// </summary>
    public static int extraPoints
    {
        get
        {
            return (int)(points * (bonusTime / playingTime));
        }
    }

    public GameObject ball { get; private set; }
    public float ballRadius { get; private set; }

    /// <summary>
    /// Set by KickBall. It drives both the kickDelay check in Kick and the timing of the trail
    /// animation in Update.
    /// </summary>
    public float lastKickTime { get; private set; }

    public Moviments targetMoviment { get; private set; }
    public bool leftFoot { get; private set; }

    public bool playing { get; private set; }

    public bool gameOver { get; private set; }

    private Rigidbody ballRig;
    private CharacterBehavior characterBehavior;

    /// <summary>
    /// Kick picks one entry at random, so across the eight slots ATW_Out and ATW_In each come up 2
    /// in 8 times, TradeFoot_And_ATW 1 in 8 and TradeFoot 3 in 8.
    /// </summary>
    private static int[] movimentsSelectionMap = new int[]
    {
        (int)Moviments.ATW_Out,
        (int)Moviments.ATW_Out,
        (int)Moviments.ATW_In,
        (int)Moviments.ATW_In,
        (int)Moviments.TradeFoot_And_ATW,
        (int)Moviments.TradeFoot,
        (int)Moviments.TradeFoot,
        (int)Moviments.TradeFoot
    };

    /// <summary>
    /// Progress of the trail animation: 0 at the kick and 1 after atwAnimLength seconds.
    /// </summary>
    private float atwAnimTime = 0;

    private float gameOverStartTime;

    /// <summary>
    /// Time at which the last kick brings the ball back to its launch height; used to delay the
    /// game-over kick.
    /// </summary>
    private float timeOfNextHit = 0;

    /// <summary>
    /// The animation currently shown. nextMoviment is the input stored by DoMoviment and consumed
    /// by the next Kick.
    /// </summary>
    private Moviments currentMoviment = Moviments.None;
    private Moviments nextMoviment = Moviments.None;

    /// <summary>
    /// Curva para o modimento Around The World.
    /// </summary>
    private AnimationCurve atw_curve;

    /// <summary>
    /// Accumulated in Update only while conduct is at least 0.7, weighted by how far above 0.7 it
    /// is.
    /// </summary>
    private static float bonusTime = 0;
    private static float playingTime = 0;
    private float m_conduct;

    /// <summary>
    /// The setter keeps this in 0 to 1, so the additions and subtractions in Kick and Update
    /// saturate at the ends of the range.
    /// </summary>
    public float conduct
    {
        get
        {
            return m_conduct;
        }

        private set
        {
            m_conduct = Mathf.Clamp01(value);
        }
    }

    private Quaternion startBallRotation;

    private bool doMoviments;

    /// <summary>
    /// Must run before Start, because Start and PrepareNewGame use the ball created here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        doMoviments = GameSettings.MainSettings.doMoviments;

        if (GameSettings.MainSettings.difficultHard)
        {
            // Hard mode halves the kick window from the top. With 0.1 and 0.9, the upper limit
            // becomes 0.9 - 0.4 = 0.5.
            maxHeight2Kick -= (maxHeight2Kick - minHeight2Kick) / 2;
        }
        
        /* Monta a curva da animation da bola */
        atw_curve = new AnimationCurve(
            new Keyframe(0, 0),
            new Keyframe(0.2f, 1),
            new Keyframe(0.75f, 1),
            new Keyframe(1, 3)
        );

        // One pass per keyframe. Through the curve, the trail's distance from the ball center goes
        // from one radius at the start, to about two through the middle, to four at the end.
        for (int Index = 0; Index < 4; Index++)
        {
            atw_curve.SmoothTangents(Index, 0.5f);
        }

        // The saved scene index selects the ball prefab, radius, optional scene prefab and skybox.
        SceneSettings currentSceneSettings = MainSettings.scenes[MainSettings.currentScene];

        ballRadius = currentSceneSettings.ballRadius;

        /* Instancia a bola */
        this.ball = Instantiate(currentSceneSettings.ballPrefab);
        // Kept so PrepareNewGame can restore the ball's original orientation.
        startBallRotation = ball.transform.rotation;

        /* Illumina o cenario */
        if (currentSceneSettings.scenePrefab != null)
        {
            Instantiate(currentSceneSettings.scenePrefab);
        }

        RenderSettings.skybox = currentSceneSettings.skybox;
        // Refreshes ambient lighting after the skybox change.
        DynamicGI.UpdateEnvironment();
    }

    void Start()
    {
        // PrepareNewGame below needs the Rigidbody, so this must stay before that call.
        ballRig = this.ball.GetComponent<Rigidbody>();

        /* Toca a música do jogo */
        SoundsManager.SetVolumeByName("main_music", 0.5f);

        crowdCheerAudio.volume = 0;
        crowdBooAudio.volume = 0;

        this.PrepareNewGame();
    }

    void Update()
    {
        // While the game runs, gravity grows linearly with points. With the defaults, 100 of 200
        // points gives 6 + 3.81 * 0.5 ≈ 7.9, and from 200 points on it stays at 9.81.
        if (!gameOver)
        {
            /* Aumenta a gravidade, aumentando assim a dificuldade */
            Physics.gravity = new Vector3(0, -(minGravityForce + ((maxGravityForce - minGravityForce) * Mathf.Clamp01(points / maxDifficultyPoints))), 0);

            /* Seta os volumes de acordo com a conduta */
            crowdCheerAudio.volume = Mathf.Lerp(
                crowdCheerAudio.volume,
                Mathf.Clamp01(conduct - 0.6F) / 0.4F * crowdVolume,
                Time.deltaTime / 0.2F
            );

            // Cheering is silent below conduct 0.6 and full at 1.0, while booing is full at 0 and
            // silent from 0.4 up; for example, conduct 0.2 sets a boo target of half crowdVolume.
            // Both volumes move toward their targets with a factor of deltaTime / 0.2, about 0.08
            // per frame at 60 frames per second.
            crowdBooAudio.volume = Mathf.Lerp(
                crowdBooAudio.volume,
                (1.0F - Mathf.Clamp01(conduct / 0.4F)) * crowdVolume,
                Time.deltaTime / 0.2F
            );

            /* Calcula a conduta */
            if (playing)
            {
                // Conduct decays only with movements on, and Kick can lower it only when a target
                // exists, which also needs movements. So with movements off, the game can end only
                // by dropping the ball.
                if (doMoviments)
                {
                    conduct -= (Time.deltaTime * conductDecreaseSpeed);
                }

                // Measures the time between StartGame and game over, used as the divisor in
                // extraPoints.
                playingTime += Time.deltaTime;

                // For example, conduct 0.85 adds half a second of bonus per second played.
                if (conduct >= 0.7F)
                {
                    bonusTime += (Time.deltaTime * (conduct - 0.7F) / 0.3F);
                }
            }
        }
        else
        {
            // After game over, both crowd tracks fade toward silence with the same smoothing.
            crowdCheerAudio.volume = Mathf.Lerp(
                crowdCheerAudio.volume,
                0,
                Time.deltaTime / 0.2F
            );

            crowdBooAudio.volume = Mathf.Lerp(
                crowdBooAudio.volume,
                0,
                Time.deltaTime / 0.2F
            );
        }

        // Draws the trail for around-the-world moves by orbiting it once around the ball, about
        // the world z axis, over atwAnimLength seconds, starting below the ball.
        if (currentMoviment == Moviments.ATW_In || currentMoviment == Moviments.ATW_Out)
        {
            atwAnimTime = (Time.time - lastKickTime) / atwAnimLength;

            if (atwAnimTime <= 1)
            {
                int positive = 1;

                // The orbit runs one way for left-foot outward and right-foot inward moves and the
                // other way otherwise, so the direction mirrors with the foot.
                if ((leftFoot && currentMoviment == Moviments.ATW_Out) ||
                   (!leftFoot && currentMoviment == Moviments.ATW_In))
                {
                    positive = -1;
                }

                // Distance from the ball center is ballRadius times one plus the curve value.
                // Midway the curve is near 1, so the trail sits about two radii out.
                trailEffect.transform.position = ball.transform.position + Quaternion.Euler(0, 0, atwAnimTime * 360 * positive) * -Vector3.up *
                    (ballRadius + (ballRadius * atw_curve.Evaluate(atwAnimTime)));
            }
            else
            {
                // Once the animation ends, the movement is cleared and this block stops running
                // until the next trick kick.
                currentMoviment = Moviments.None;
            }
        }
    }

    void FixedUpdate()
    {
        Vector3 ballPosition = ball.transform.position;

        float cameraLerpMultiplied = cameraLerp;

        // How far the ball sits below the camera as a share of the camera's height: 0 at or above
        // camera height, 1 at ground level.
        float posY = Mathf.Clamp01((this.camera.transform.position.y - ballPosition.y) / this.camera.transform.position.y);

        // Example: a 60 degree field of view with ballPositionInScreen 0.7 and the ball on the
        // ground gives 21 degrees.
        float angleY = (this.camera.fieldOfView / 2) * ballPositionInScreen * posY;
        Vector3 direction = ballPosition - this.camera.transform.position;
        // The look point is moved off the ball along the cross product of the view direction and
        // world x (upward for a camera looking along +z). The shift is distance times the tangent
        // of the angle, so the ball sits that many degrees off the view center.
        Vector3 lookVector = ballPosition + Vector3.Cross(direction, Vector3.right).normalized * (direction.magnitude * Mathf.Tan(angleY * Mathf.Deg2Rad));

        this.camera.transform.rotation = Quaternion.Lerp(
            this.camera.transform.rotation,
            Quaternion.LookRotation((lookVector) - this.camera.transform.position),
            Time.deltaTime / cameraLerpMultiplied
        );

        if (!gameOver)
        {
            // Game over triggers once; the gameOver flag keeps this block from running again until
            // PrepareNewGame.
            if (ball.transform.position.y < minHeight2Kick || conduct <= 0)
            {
                gameOver = true;
                gameOverStartTime = Time.time;

                nextMoviment = Moviments.None;
                targetMoviment = Moviments.None;

                // When conduct ends the game, the ball may still be in flight, so the kick-away
                // waits until timeOfNextHit; a dropped ball is kicked away at once.
                if (conduct <= 0)
                {
                    Invoke("GameOverKickBallAway", timeOfNextHit - Time.time);
                }
                else
                {
                    GameOverKickBallAway();
                }

                GameOverEvent.Invoke(conduct <= 0);
            }
        }
    }

    /// <summary>
    /// Game Over Animation.
    /// </summary>
    private void GameOverKickBallAway()
    {
        // Uses the normal kick height range whatever the movements.
        float height = Random.Range(minKickHeight, maxKickHeight);
        float radius = maxReachRadius;

        // The target lies within maxReachRadius of the start x, and up to maxReachRadius forward
        // of the ball's current z.
        Vector2 targetPosition = new Vector2(ballStartPosition.x + Random.Range(-radius, radius), ball.transform.position.z + Random.Range(0, radius));

        KickBall(height, targetPosition);
    }

    /// <summary>
    /// Defina o próximo movimento.
    /// </summary>
    /// <param name="moviment"></param>
    public void DoMoviment(Moviments moviment)
    {
        // Only stores the request. Kick reads and clears it, and a refused kick clears it too, so
        // the input must come before the kick it applies to.
        this.nextMoviment = moviment;
    }

    /// <summary>
    /// Prepara para um novo jogo.
    /// </summary>
    public void PrepareNewGame()
    {
        // Conduct starts at the midpoint and the static counters are cleared here, so extraPoints
        // restarts too.
        this.conduct = 0.5F;
        points = 0;
        bonusTime = 0;
        playingTime = 0;

        // The ball is made kinematic below, so it hangs here until StartGame.
        ball.transform.position = ballStartPosition;
        ball.transform.rotation = startBallRotation;

        this.playing = false;
        this.gameOver = false;

        // Raises TradedFootEvent, so subscribers get the right foot at every reset.
        this.TradeFoot(Side.Right);
        this.ballRig.isKinematic = true;

        // Zeroed so no motion carries over from the last round.
        ballRig.velocity = Vector3.zero;
        ballRig.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Inicia o jogo.
    /// </summary>
    public void StartGame()
    {
        playing = true;
        // Hands the ball back to physics, so it falls from ballStartPosition into the kick window.
        this.ballRig.isKinematic = false;
    }

    /// <summary>
    /// Troca o pé ativo.
    /// </summary>
    public void TradeFoot(Side side)
    {
        // Any side other than Left selects the right foot.
        leftFoot = (side == Side.Left) ? true : false;

        /* Invoca o evento */
        TradedFootEvent.Invoke(side);
    }

    /// <summary>
    /// Chute na bola.
    /// </summary>
    public void Kick()
    {
        // The upper kick limit shrinks with movements off: 0.9 * 0.8 = 0.72 with the defaults.
        float maxHeight = maxHeight2Kick;

        if (!doMoviments)
        {
            maxHeight *= noMovsHgt2KckMultiply;
        }

        // A kick is refused after game over, within kickDelay seconds of the last kick, or with
        // the ball outside the height window.
        if (gameOver || Time.time - lastKickTime <= kickDelay || ball.transform.position.y < minHeight2Kick || ball.transform.position.y > maxHeight)
        {
            // A refused kick also drops the pending movement.
            this.nextMoviment = Moviments.None;
            return;
        }

        // Saved before the fields are reset below, for the kick height and KickEvent.
        Moviments lastNextMoviment = this.nextMoviment;
        Moviments lastTargetMoviment = this.targetMoviment;

        // Counted before the difficulty is computed, so the first kick already uses 1 point.
        points += 1;

        /* Faz o calculo da conduta */
        if (this.targetMoviment != Moviments.None)
        {
            /* Se tem uma troca de pé junto do Around The World */
            if (nextMoviment == this.targetMoviment)
            {
                // With a target, only the exact requested movement earns 0.2. Any other input,
                // including none, costs 0.25 below.
                this.conduct += 0.2F;
            }
            else
            {
                this.conduct -= 0.25F;
            }
        }
        else
        {
            // Without a target, any movement earns 0.05, and no movement changes nothing.
            if (this.nextMoviment != Moviments.None)
            {
                this.conduct += 0.05F;
            }
        }

        /* Calcula o próximo movimento */
        if (this.nextMoviment == Moviments.TradeFoot ||
            this.nextMoviment == Moviments.TradeFoot_And_ATW)
        {
            // Both foot-swapping movements flip the active foot and raise TradedFootEvent.
            this.TradeFoot(this.leftFoot ? Side.Right : Side.Left);
        }

        if (this.nextMoviment == Moviments.TradeFoot_And_ATW)
        {
            // The combined movement animates as an inward around-the-world after the swap.
            this.currentMoviment = Moviments.ATW_In;
        }
        else if (this.nextMoviment == Moviments.ATW_In || this.nextMoviment == Moviments.ATW_Out)
        {
            this.currentMoviment = this.nextMoviment;
        }
        else
        {
            this.currentMoviment = Moviments.None;
        }

        if (this.currentMoviment == Moviments.ATW_In || this.currentMoviment == Moviments.ATW_Out)
        {
            // The slash sound plays only for kicks that start the trail animation.
            slashAudio.Play();
        }

        this.nextMoviment = Moviments.None;
        
        // Used as a probability. With maxDifficultyPoints 200, at 50 points a quarter of kicks ask
        // for a target, and from 200 points every kick does.
        float gameDifficulty = points / maxDifficultyPoints;
        
        if (doMoviments && RandomSelection(gameDifficulty))
        {
            // Random.Range with ints excludes the upper bound, so this covers exactly the eight
            // slots.
            this.targetMoviment = (Moviments)movimentsSelectionMap[Random.Range(0, movimentsSelectionMap.Length)];
        }
        else
        {
            targetMoviment = Moviments.None;
        }

        float maxHeightToKickMinusMinHeightToKick = maxKickHeight - minKickHeight;
        // A trick kick gets the lower half of the height range.
        bool controlType = lastNextMoviment == Moviments.ATW_In || lastNextMoviment == Moviments.ATW_Out || lastNextMoviment == Moviments.TradeFoot_And_ATW;
        
        // Only the around-the-world and combined movements count; a plain TradeFoot uses the full
        // range. With heights 0.5 and 1.0, a trick kick rises 0.5 to 0.75.
        float theKickHeight = Random.Range(minKickHeight, minKickHeight + (controlType ? (maxHeightToKickMinusMinHeightToKick / 2) : maxHeightToKickMinusMinHeightToKick));

        // Normal kicks aim within maxReachRadius sideways of the start x and up to maxReachRadius
        // forward of the start z.
        Vector2 targetPosition = new Vector2(ballStartPosition.x + Random.Range(-maxReachRadius, maxReachRadius), ballStartPosition.z + Random.Range(0.0F, maxReachRadius));

        KickBall(theKickHeight, targetPosition);

        // Raised after the launch with the saved values, since nextMoviment and targetMoviment
        // have already changed.
        this.KickEvent.Invoke(lastNextMoviment, lastTargetMoviment);
    }
    
    private bool RandomSelection(float chance)
    {
        // Returns true with probability chance. Because the float Random.Range includes 1, a
        // chance of 1 always returns true.
        chance = Mathf.Clamp01(chance);

        float random = Random.Range(0.0F, 1.0F);

        return (random <= chance);
    }

    /// <summary>
    /// Faz a bola ir para um valor alvo com uma certa altura.
    /// </summary>
    /// <param name="height"></param>
    /// <param name="targetPosition"></param>
    private void KickBall(float height, Vector2 targetPosition)
    {
        Vector3 speed = new Vector3();
        // Launch speed for a peak at height above the start. It uses the current gravity, so kicks
        // keep their height as gravity rises.
        float ySpeed = Mathf.Sqrt(2 * -Physics.gravity.y * height);
        speed.y = ySpeed;

        /* Calcula o tempo que será necessário */
        float timeToMove = height / (ySpeed / 2) * 2;
        // Flight time is the rise at average speed ySpeed / 2, doubled for the fall. With gravity
        // 9.81 and height 1, ySpeed ≈ 4.43, and the ball is back at launch height after about 0.90
        // s.
        timeOfNextHit = Time.time + timeToMove;

        // Horizontal speed covers the distance in the flight time, so the ball reaches the target
        // as it returns to launch height. The target's y is world z.
        speed.x = (targetPosition.x - ball.transform.position.x) / timeToMove;
        speed.z = (targetPosition.y - ball.transform.position.z) / timeToMove;

        ballRig.velocity = speed;

        // Spin grows with horizontal speed, with a random factor from 10 to 99 on each axis.
        ballRig.angularVelocity = -new Vector3(
            speed.z * Random.Range(10, 100),
            0,
            speed.x * Random.Range(10, 100)
        );

        // The effect is placed at the bottom of the ball.
        Instantiate(kickEffectPrefab, ball.transform.position - Vector3.up * ballRadius, Quaternion.identity);
        // Removes the old trail so a new around-the-world starts without leftover segments.
        trailEffect.Clear();

        lastKickTime = Time.time;

        // Picks a random clip for each kick; the array needs at least one clip.
        kickAudio.clip = kickSounds[Random.Range(0, kickSounds.Length)];
        kickAudio.Play();
    }
}
