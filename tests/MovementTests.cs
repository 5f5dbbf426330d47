/*
 * Drives the player controller through whole levels with the Game helper and checks the motion it
 * produces: running, braking, jumping, floating, climbing, springs, hazards, platforms, wind,
 * camera and animation. Each test first calls Game.Level, so state left by an earlier test does
 * not carry over. Game.Do takes steps that start with a frame count, optionally followed by held
 * inputs, and returns a log text that is searched for sound events. Facts read after a run are the
 * velocity, state and facing fields of Game.Player, and the position in Game.At.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MovementTests
{
    [Fact]
    public void RunsToMaxSpeedBrakesWhenReversingAndStopsByFriction()
    {
        // Forty frames of holding right reach the 10 units/s cap exactly. Two reversed frames only
        // brake to between 8 and 9.3, but facing already flips to LEFT. Thirty frames later the
        // model has turned to a yaw of 270. After sixty idle frames, friction alone has brought it
        // to a full stop.
        Game.Level();
        Game.Do("40 Horizontal=1");
        Assert.Equal(10f, Game.Player.velocity.x, 3);
        Game.Do("2 Horizontal=-1");
        Assert.InRange(Game.Player.velocity.x, 8f, 9.3f);
        Assert.Equal(PlayerMovement.Facing.LEFT, Game.Player.facing);
        Game.Do("30");
        Assert.Equal(270f, Game.Find("Player").transform.rotation.eulerAngles.y, 1);
        Game.Do("60");
        Assert.Equal(0f, Game.Player.velocity.x);
    }

    /// <summary>
    /// Restarts the level, runs the given jump step, then samples the height one frame at a time
    /// for 60 frames and returns the highest value.
    /// </summary>
    static float Apex(string jump)
    {
        Game.Level();
        float top = 0;
        Game.Do(jump);
        for (int i = 0; i < 60; i++) { Game.Do("1"); top = Mathf.Max(top, Game.At.y); }
        return top;
    }

    [Fact]
    public void TappedJumpIsLowerThanHeldAndFallIsCapped()
    {
        // A one-frame tap must peak more than one unit below a 20-frame hold, so releasing Jump
        // early has to cut the rise.
        float tapped = Apex("1 Jump"), held = Apex("20 Jump");
        Assert.True(tapped < held - 1, tapped + " " + held);
        // With gravity raised to 300, thirty frames of falling would pass -30 many times over, so
        // staying at or above -30 shows the fall speed is clamped.
        Game.Player.gravity = 300;
        Game.Do("20 Jump", "30");
        Assert.True(Game.Player.velocity.y >= -30f);
    }

    [Fact]
    public void FloatSlowsTheFallWhileFloatTimeLastsAndTheBarFollowsIt()
    {
        Game.Level();
        // At the full float time of 2 the bar is 190 wide, so its width is 190 × floatTime / 2;
        // for example, a floatTime of 1 draws 95.
        Assert.Equal(190f, Game.Shown("float bar").Single().rect.width, 1);
        Game.Do("20 Jump", "90 Float");
        Assert.Equal(-5f, Game.Player.velocity.y, 2);
        Assert.InRange(Game.Player.floatTime, 0.5f, 1.5f);
        Assert.Equal(190 * Game.Player.floatTime / 2, Game.Shown("float bar").Single().rect.width, 3);
        // With no float time left, holding Float no longer holds the fall at -5.
        Game.Player.floatTime = 0;
        Game.Do("3 Float");
        Assert.True(Game.Player.velocity.y < -5f);
    }

    [Fact]
    public void RechargeAreaRefillsFloatTimeUpToTheMaximum()
    {
        // The start position lies in a recharge area: 1.9 rises to exactly 2 and no further. At x
        // = 8, outside the area, an empty value stays at 0.
        Game.Level();
        Game.Player.floatTime = 1.9f;
        Game.Do("30");
        Assert.Equal(2f, Game.Player.floatTime);
        Game.WalkTo(8);
        Game.Player.floatTime = 0;
        Game.Do("30");
        Assert.Equal(0f, Game.Player.floatTime);
    }

    [Fact]
    public void IdleForFifteenSecondsPlaysTired()
    {
        Game.Level();
        // Taking 60 frames a second, 700 frames is under the fifteen seconds and 900 frames is
        // past them.
        Game.Do("700");
        Assert.NotEqual("Tired", Game.Get<Animator>("Player").playing);
        Game.Do("200");
        Assert.Equal("Tired", Game.Get<Animator>("Player").playing);
    }

    [Fact]
    public void MouseClickSteersByScreenHalf()
    {
        Game.Level();
        // A click at x = 100 lies in the left half of the screen and moves the player left of -1.
        // A click at x = 1000 lies in the right half and drives it right.
        Game.Do("20 Mouse_Click mouse=100,300");
        Assert.True(Game.At.x < -1);
        Game.Do("40 Mouse_Click mouse=1000,300");
        Assert.True(Game.Player.velocity.x > 0);
    }

    [Fact]
    public void ClimbsTheLadderAndHangsFromTheBar()
    {
        Game.Level();
        Game.WalkTo(34);
        // Jumping and pressing up at x = 34 grabs the ladder and snaps x to exactly 34. Climbing
        // for 60 frames ends at a height of 6, and Jump lets go.
        Game.Do("1 Jump", "8 Vertical=1");
        Assert.Equal(PlayerMovement.State.CLIMBING_VERTICAL, Game.Player.state);
        Assert.Equal(34f, Game.At.x);
        Game.Do("60 Vertical=1");
        Assert.Equal(6f, Game.At.y, 0);
        Game.Do("2 Jump");
        Assert.Equal(PlayerMovement.State.JUMPING, Game.Player.state);
        Game.Do("60");

        // The bar at x = 38 holds the player at y = 3.5 while moving sideways. Down plus Jump
        // drops the player back to standing on the ground at y = 1.
        Game.WalkTo(38);
        Game.Do("20 Jump", "40");
        Assert.Equal(PlayerMovement.State.CLIMBING_HORIZONTAL, Game.Player.state);
        Assert.Equal(3.5f, Game.At.y, 3);
        Game.Do("10 Horizontal=1");
        Assert.True(Game.At.x > 38.5f);
        Assert.Equal(3.5f, Game.At.y, 3);
        Game.Do("1 Vertical=-1 Jump", "30");
        Assert.Equal(PlayerMovement.State.STANDING, Game.Player.state);
        Assert.Equal(1f, Game.At.y, 3);
    }

    [Fact]
    public void SpringLaunchesAndHazardsKnockBack()
    {
        Game.Level();
        Game.WalkTo(20);
        // The spring at x = 20 is hit from a jump; the log from every frame is joined so that the
        // bounce sound can be found.
        string bounce = Game.Do("12 Horizontal=1 Jump", "8 Jump");
        float top = 0;
        for (int i = 0; i < 150; i++) { bounce += Game.Do("1"); top = Mathf.Max(top, Game.At.y); }
        Assert.Contains("sound bounce volume 1", bounce);
        Assert.True(top > 7, top.ToString());

        Game.Level();
        Game.WalkTo(24);
        // Landing on the spikes costs one of 3 health and knocks the player back up above y = 2.
        Game.Do(Game.JumpOnSpikesFrom24);
        Assert.Equal(2f, Game.Health.health);
        Assert.True(Game.At.y > 2, Game.At.ToString());
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerUntilAJump()
    {
        Game.Level();
        MovingPlatform platform = Game.Get<MovingPlatform>("MovingPlatform");
        // The platform is stopped while the player boards it at x = 51, so that the landing is not
        // timed against its motion.
        platform.movementType = MovingPlatform.MovementType.DISABLED;
        Game.WalkTo(51);
        Game.Do("20 Horizontal=1 Jump", "60");
        Assert.Equal(Game.Find("Player"), platform.player);
        platform.movementType = MovingPlatform.MovementType.LINE;
        float x = Game.At.x, from = platform.transform.position.x;
        Game.Do("30");
        // While carried, the player's x shift must match the platform's shift to 0.1: for example,
        // a platform moving from 54 to 55.2 takes a player at 51 to 52.2.
        Assert.Equal(platform.transform.position.x - from + x, Game.At.x, 1);
        Game.Do("1 Jump", "5");
        Assert.Null(platform.player);
    }

    [Fact]
    public void MovingPlatformPathsGoRoundTheirStart()
    {
        Game.Level();
        MovingPlatform platform = Game.Get<MovingPlatform>("MovingPlatform");
        Game.Do("60");
        // After a second of LINE motion, the platform is within 2 of its start at 54 and has left
        // it.
        Assert.InRange(platform.transform.position.x, 52f, 56f);
        Assert.NotEqual(54f, platform.transform.position.x);
        foreach (MovingPlatform.MovementType circle in new[] { MovingPlatform.MovementType.CIRCULAR_CLOCKWISE, MovingPlatform.MovementType.CIRCULAR_COUNTERCLOCKWISE })
        {
            platform.movementType = circle;
            platform.progress = 0;
            Game.Do("14");
            Vector3 p = platform.transform.position;
            // Both circles are an ellipse centred on the start (54, 3.5), with a half-width of 2
            // and a half-height of 1. Clockwise puts the platform right of 54 after 14 frames, and
            // counterclockwise puts it left.
            Assert.Equal(1f, (p.x - 54) * (p.x - 54) / 4 + (p.y - 3.5f) * (p.y - 3.5f), 3);
            Assert.True(circle == MovingPlatform.MovementType.CIRCULAR_CLOCKWISE ? p.x > 54 : p.x < 54);
        }
        platform.movementType = MovingPlatform.MovementType.PENDULAR;
        for (int i = 0; i < 20; i++)
        {
            Game.Do("10");
            // The pendular swing is sampled every 10 frames and must always stay below 2.7, under
            // the 3.5 start.
            Assert.True(platform.transform.position.y < 2.7f);
        }
    }

    [Fact]
    public void WindAreasStackWhileInside()
    {
        Game.Level();
        Game.WalkTo(61);
        Game.Do("30 Horizontal=1");
        // Inside the wind, the same (20, 0, 0) force is pushed to both the player and the bandanna
        // cloth. Leaving at x = 70 resets it to zero.
        Assert.Equal(new Vector3(20, 0, 0), Game.Player.windAreaInfluence);
        Assert.Equal(new Vector3(20, 0, 0), Game.Get<InteractiveCloth>("Bandanna").externalAcceleration);
        Game.WalkTo(70);
        Assert.Equal(Vector3.zero, Game.Player.windAreaInfluence);
    }

    [Fact]
    public void PassablePlatformLetsThePlayerUpThroughAndStand()
    {
        Game.Level();
        Game.WalkTo(44);
        Game.Do("20 Jump", "60");
        // The jump at x = 44 passes up through the platform and ends standing on its top at 4.25.
        Assert.Equal(4.25f, Game.At.y, 3);
        Assert.Equal(PlayerMovement.State.STANDING, Game.Player.state);
    }

    [Fact]
    public void PushPlayerLiftsAPlayerAboveIt()
    {
        Game.Level();
        Game.WalkTo(69);
        float top = 0;
        // The pusher at x = 69 lifts the player's highest point to 1.18, sampled once per frame
        // while walking into it.
        for (int i = 0; i < 30; i++) { Game.Do("1 Horizontal=1"); top = Mathf.Max(top, Game.At.y); }
        Assert.Equal(1.18f, top, 3);
    }

    [Fact]
    public void CameraLeadsAndHoldsItsHeightDuringAJump()
    {
        Game.Level();
        Transform cam = Game.Find("Main Camera").transform;
        // Running right, the camera sits ahead of the player. Once the player is settled, it rests
        // at a height of 3. A 10-frame jump above y = 2 leaves it there, and only a 20-frame jump
        // above 4.5 pulls it up past 4.
        Game.Do("40 Horizontal=1");
        Assert.True(cam.position.x > Game.At.x, cam.position + " " + Game.At);
        Game.Do("60");
        Assert.Equal(3f, cam.position.y, 1);
        Game.Do("10 Jump");
        Assert.True(Game.At.y > 2);
        Assert.Equal(3f, cam.position.y, 1);
        Game.Do("20 Jump");
        Assert.True(Game.At.y > 4.5f);
        Game.Do("20");
        Assert.True(cam.position.y > 4, cam.position.ToString());
    }

    [Fact]
    public void AnimatorFollowsTheMovementFreezesInPauseAndStepsSound()
    {
        // VolumeSFX=5 is why the loud footstep and the hit sound are logged at volume 0.5.
        Game.Level("VolumeSFX=5");
        Animator animator = Game.Get<Animator>("Player");
        Game.Do("20 Horizontal=1 Jump");
        Assert.Contains("Jumping=True", animator.ToString());
        Assert.Contains("XSpeed=", animator.ToString());
        // Return pauses, which freezes the animator at speed 0. Escape resumes it at 1, and
        // footsteps can still be sent directly as messages.
        Game.Do("1 Return");
        Assert.Equal(0f, animator.speed);
        Assert.Contains("sound step", Game.Do("1 Escape", "send Player PlayFootstep"));
        Assert.Contains("volume 0.5", Game.Do("send Player PlayFootstepLoud"));
        Assert.Equal(1f, animator.speed);
    }
}
