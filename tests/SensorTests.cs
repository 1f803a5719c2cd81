/*
 * Tests the sensor scene by driving a Game with text commands (load, tilt, wait, click) and then
 * reading rigidbodies, animators and private sensor buffers. Flick applies a sharp tilt pulse that
 * the kickers respond to, and tests compare each kicked ball's vertical velocity before and after
 * it. Each test builds its own scene and disposes it, so no state carries over between them.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SensorTests
{
    static readonly string[] Kickers = { "PlayerControlBall", "BallKickBall", "BallKickerBall" };
    /// <summary>
    /// Tilts z down, then up, then level, over 0.4 s of waits in total.
    /// </summary>
    static readonly string[] Flick = { "tilt 0 0 -1", "wait 0.1", "tilt 0 0 1", "wait 0.2", "tilt 0 0 0", "wait 0.1" };

    static Game SensorScene()
    {
        var game = new Game(languageChosen: true);
        // The 0.1 s wait lets the loaded scene run before a test reads it.
        game.Run("load Sensor Test", "wait 0.1");
        return game;
    }

    /// <summary>
    /// Positive means the ball is moving up and negative means it is falling.
    /// </summary>
    static float Rise(string ball) => Game.Find<Rigidbody>(ball).velocity.y;

    /// <summary>
    /// Reads a private instance field through reflection, and a wrong name fails with a null
    /// reference.
    /// </summary>
    static T Field<T>(Component component, string name) =>
        (T)component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);

    [Fact]
    public void OldBehaviorKeepsItsBallUpAndFeedsTheFootToTheAnimator()
    {
        using var game = SensorScene();
        game.Run("click GameBehaviorOld StartGame");
        var ball = Commands.Find("OldBall").transform;
        var animator = Game.Find<Animator>("Character");
        float lowest = float.MaxValue, kick = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            game.Run("wait 0.01");
            lowest = Mathf.Min(lowest, ball.position.y);
            kick = System.Math.Max(kick, animator.GetFloat("kick"));
        }
        // Over 3 s of play the ball's lowest point must stay between 0.35 and 0.5, so it never
        // drops to the ground.
        Assert.InRange(lowest, 0.35f, 0.5f);
        Assert.True(kick > 0);
        // The left foot's IK goal must sit at height 0.41, to three decimal places.
        Assert.Equal(0.5f - 0.09f, animator.GetIKPosition(AvatarIKGoal.LeftFoot).y, 3);
    }

    [Fact]
    public void FlickKicksEachKickersBallUp()
    {
        using var game = SensorScene();
        game.Run("wait 0.5"); // each kicker waits its interval from the start
        game.Run(Flick);
        Assert.All(Kickers, ball => Assert.True(Rise(ball) > 0, ball));
        // This ball is not one of the kickers, so the flick leaves it falling.
        Assert.True(Game.Find<Rigidbody>("PlayerControl2Ball").velocity.y < 0);
    }

    [Fact]
    public void KickersRefuseABallTooHighOrWithinTheirInterval()
    {
        using var game = SensorScene();
        // At height 2 the balls are too high to kick, so the flick must leave them falling.
        foreach (var ball in Kickers) Commands.Find(ball).transform.position = new Vector3(0, 2, 1);
        game.Run(Flick);
        Assert.All(Kickers, ball => Assert.True(Rise(ball) < 0, ball));

        using var again = SensorScene();
        again.Run("wait 0.5");
        again.Run(Flick);
        // A second flick straight after the first falls within each kicker's interval and is
        // refused.
        again.Run(Flick);
        Assert.All(Kickers, ball => Assert.True(Rise(ball) < 0, ball));
        // After waiting 1 s the interval has passed and the same flick kicks again.
        again.Run("wait 1");
        again.Run(Flick);
        Assert.All(Kickers, ball => Assert.True(Rise(ball) > 0, ball + " " + Rise(ball)));
    }

    [Fact]
    public void GraphsKeepRollingWindowsAndTheHeadTurnsWithinItsAngle()
    {
        using var game = SensorScene();
        game.Run("tilt 0.5 0.25 -1", "wait 0.5");
        var sensor = Field<Vector3[]>(Game.Find<SensorTest>("SensorTest"), "accelerationInputs");
        Assert.Equal(200, sensor.Length);
        Assert.Equal(new Vector3(0.5f, 0.25f, -1), sensor[^1]);
        // The window holds 200 samples, and after 0.5 s of the tilt, 30 of them hold it, with the
        // newest last.
        Assert.Equal(30, sensor.Count(v => v == new Vector3(0.5f, 0.25f, -1)));
        var debug = Field<Vector3[]>(Game.Find<PlayerControl>("PlayerControlBall"), "accelerationInputs");
        Assert.Equal(-1, debug[^1].z, 2);

        var head = Commands.Find("Character/Head").transform;
        var ball = Commands.Find("OldBall").transform;
        game.Run("wait 1");
        Assert.InRange(Vector3.Angle(head.rotation * Vector3.forward, ball.position - head.position), 0, 3);
        // Placing the ball to the right and behind pushes the head to its angle limit, so it ends
        // facing +x.
        ball.position = head.position + new Vector3(0.5f, 0, -1);
        game.Run("wait 1");
        Assert.InRange(Vector3.Angle(head.rotation * Vector3.forward, Vector3.right), 0, 3);
    }
}
