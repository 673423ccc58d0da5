/*
 * Drives the player through the example level with held keys, then checks its velocity, position,
 * animator parameters and colliders after each stretch of frames. Each Run call holds the same
 * keys for all its frames, so a key counts as pressed only in the first of them. To press the same
 * key again, a test first runs a frame without it. At 0.02 seconds a frame, 50 frames are one
 * second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>CharcterMovement in the example's level: run, jumps, walls, slide, dash, platforms, gizmos.</summary>
public class PlayerTests : LevelTest
{
    [Fact]
    public void RunSpeedsUpFacesTheWayAndStops()
    {
        // 40 frames of D is 0.8 seconds, enough to reach a run speed just under 6; 40 idle frames
        // then bring it back to rest.
        Run(40, KeyCode.D);
        Assert.InRange(body.velocity.x, 5.9f, 6f);
        Assert.True(player.transform.localScale.x > 0);
        Assert.True(anim.GetFloat("xSpeed") > 5.9f && anim.GetBool("Grounded"));
        Run(40);
        Assert.InRange(body.velocity.x, 0, 0.01f);
        Run(10, KeyCode.LeftArrow);
        Assert.True(body.velocity.x < -4 && player.transform.localScale.x < 0 && !move.facingRight);
    }

    [Fact]
    public void SpaceOnTheFloorJumpsAndLandsBack()
    {
        Run(5);
        float floorY = player.transform.position.y;
        Run(1, KeyCode.Space);
        Run(10);
        Assert.True(player.transform.position.y > floorY + 0.3f && anim.GetFloat("ySpeed") > 0);
        Run(40);
        Assert.Equal(floorY, player.transform.position.y, 3);
        Assert.True(anim.GetBool("Grounded"));
    }

    [Fact]
    public void SpaceJustBeforeLandingJumpsOnLanding()
    {
        Run(5);
        Run(1, KeyCode.Space);
        Run(10);
        Run(1, KeyCode.Space); // the extra jump
        while (body.velocity.y > 0 || player.transform.position.y > 0.7f) Run(1);
        // This press comes in the air with both jumps spent, so the fall goes on; within five
        // frames of landing it must become a full jump.
        Run(1, KeyCode.Space);
        Assert.True(body.velocity.y < 0);
        for (int i = 0; i < 5 && body.velocity.y <= 0; i++) Run(1);
        Assert.Equal(move.jumpHeight, body.velocity.y, 1);
    }

    [Fact]
    public void ExtraJumpsInTheAirThenBackOnLanding()
    {
        Run(5);
        Run(1, KeyCode.Space);
        Run(10);
        Run(1, KeyCode.Space);
        // The second press, ten frames after the first, is the extra jump: it sets the upward
        // speed to exactly jumpHeight and spends the only extra jump.
        Assert.Equal(move.jumpHeight, body.velocity.y);
        Assert.Equal(0, move.jumpsLeft);
        Run(5);
        Run(1, KeyCode.Space);
        Assert.True(body.velocity.y < move.jumpHeight - 1);
        Run(60);
        Assert.Equal(1, move.jumpsLeft);
    }

    [Fact]
    public void ExtraJumpWaitsForTimeBeforeExtraJumps()
    {
        Run(5);
        Run(1, KeyCode.Space);
        Run(2);
        // Only two frames after the first jump the extra jump is not open yet, so this press
        // neither spends it nor resets the upward speed.
        Run(1, KeyCode.Space);
        Assert.Equal(1, move.jumpsLeft);
        Assert.True(body.velocity.y < move.jumpHeight - 0.5f);
    }

    /// <summary>Puts the player in the air against the left wall and holds A until it slides.</summary>
    void SlideDownLeftWall()
    {
        Run(1);
        Place(-6.7f, 4);
        Run(20, KeyCode.A);
    }

    [Fact]
    public void FallingAgainstAWallSlidesAndGivesJumpsBack()
    {
        Run(1);
        Place(-6.7f, 4);
        // With no extra jump left, touching the wall must refill it to one.
        move.jumpsLeft = 0;
        Run(20, KeyCode.A);
        Assert.InRange(body.velocity.y, -1.5f, -0.9f);
        Assert.True(anim.GetBool("WallSliding"));
        Assert.Equal(1, move.jumpsLeft);
    }

    [Fact]
    public void WallJumpThrowsAwayAndLocksTheSameWall()
    {
        SlideDownLeftWall();
        Run(1, KeyCode.Space);
        Assert.Equal(move.wallJumpVel, body.velocity);
        Run(20);
        Run(30, KeyCode.A);
        Assert.True(anim.GetBool("WallSliding"));
        // A has been held, so only Space is new; a jump from the wall just left is refused and the
        // player keeps falling.
        Run(1, KeyCode.A, KeyCode.Space);
        Assert.True(body.velocity.y < 0);

        move.Toggle_SameSideJump(true);
        Run(200);
        SlideDownLeftWall();
        Run(1, KeyCode.Space);
        Run(20);
        Run(30, KeyCode.A);
        Run(1, KeyCode.Space);
        Assert.Equal(move.wallJumpVel, body.velocity);
    }

    [Fact]
    public void WallJumpTakesAPressJustBeforeTheWallAndHoldsOffExtraJumps()
    {
        // With no extra jump open yet, a press in the air is kept for wallJumpMemoryTime.
        Run(1);
        Place(-6.45f, 4);
        Run(1, KeyCode.A, KeyCode.Space);
        // Holds A for at most five frames until the kept press fires as a wall jump, which turns x
        // positive.
        for (int i = 0; i < 5 && body.velocity.x <= 0; i++) Run(1, KeyCode.A);
        Assert.Equal(move.wallJumpVel, body.velocity);

        // The extra jump opens timeBeforeExtraJumps after the wall jump, not before.
        Run(2);
        // A press three frames after the wall jump is ignored; the one nine frames after spends
        // the extra jump.
        Run(1, KeyCode.Space);
        Assert.Equal(1, move.jumpsLeft);
        Run(5);
        Run(1, KeyCode.Space);
        Assert.Equal(0, move.jumpsLeft);
    }

    [Fact]
    public void LandingClearsTheSameWallLock()
    {
        SlideDownLeftWall();
        Run(1, KeyCode.Space);
        Run(80);
        Assert.True(anim.GetBool("Grounded"));
        SlideDownLeftWall();
        Run(1, KeyCode.Space);
        Assert.Equal(move.wallJumpVel, body.velocity);
    }

    [Fact]
    public void SlideOnTheSlidingBoxUntilSlow()
    {
        // Pressing S at full run speed starts a slide at 8 to 9 and swaps the standing collider
        // for the sliding one; holding S ends the slide once it slows, and the colliders swap
        // back.
        Run(40, KeyCode.D);
        Run(1, KeyCode.D, KeyCode.S);
        Assert.True(move.sliding && anim.GetBool("Sliding"));
        Assert.InRange(body.velocity.x, 8, 9);
        Assert.True(move.slidingBox.enabled && !move.standingBox.enabled);
        Run(40, KeyCode.S);
        Assert.False(move.sliding);
        Assert.True(move.standingBox.enabled && !move.slidingBox.enabled);
    }

    [Fact]
    public void DashOncePerAirtimeWithTrailsAndToggle()
    {
        Run(5);
        Run(1, KeyCode.Space);
        Run(5);
        Run(1, KeyCode.LeftShift, KeyCode.D);
        Assert.Equal(new Vector2(move.dashVel, 0), body.velocity);
        float y = player.transform.position.y;
        Run(5);
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(y, player.transform.position.y, 3);
        Assert.Contains(Engine.scene, o => o.name == "Dash trail");
        Run(5);
        Assert.Equal(1, body.gravityScale);
        Assert.InRange(body.velocity.x, 0, move.dashVel / 2);
        // A second dash in the same air time does nothing.
        Run(1, KeyCode.LeftShift, KeyCode.D);
        Assert.True(body.velocity.x < move.dashVel / 2);

        Run(60);
        move.Toggle_CanDash(false);
        Run(1, KeyCode.LeftShift);
        Assert.InRange(body.velocity.x, -0.01f, 0.01f);
        move.Toggle_CanDash(true);
        // This empty frame releases Shift; without it the next Shift would not count as a new
        // press.
        Run(1);
        Run(1, KeyCode.LeftShift);
        Assert.Equal(move.dashVel, body.velocity.x);
    }

    [Fact]
    public void DashDirectionFollowsKeysOrFacing()
    {
        Run(5);
        (KeyCode[] keys, Vector2 direction)[] cases =
        {
            (new[] { KeyCode.A, KeyCode.D }, new Vector2(1, 0)),
            (new[] { KeyCode.W, KeyCode.S }, new Vector2(0, -1)),
            (new KeyCode[0], new Vector2(1, 0)),
            (new[] { KeyCode.W, KeyCode.A }, new Vector2(-1, 1).normalized),
        };
        foreach (var (keys, direction) in cases)
        {
            Run(1, keys.Append(KeyCode.LeftShift).ToArray());
            Assert.Equal(direction * move.dashVel, body.velocity);
            Run(60);
        }
        Run(20, KeyCode.A);
        Run(1, KeyCode.LeftShift);
        Assert.Equal(new Vector2(-move.dashVel, 0), body.velocity);
    }

    [Fact]
    public void StandingOnAPlatformCarriesThePlayer()
    {
        // Dropped onto the platform, the player becomes a child of its transform and keeps its
        // offset as it moves; running off clears the parent.
        Place(-5, 1);
        Run(25);
        Assert.Equal(level.platform.transform, player.transform.parent);
        float offset = player.transform.position.x - level.platform.transform.position.x;
        Run(25);
        Assert.Equal(offset, player.transform.position.x - level.platform.transform.position.x, 3);
        Run(60, KeyCode.D);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void GizmosDrawTheFootAndArmBoxes()
    {
        Run(1);
        Vector3 at = player.transform.position;
        // Expected in draw order: the foot box half a unit below, then the right and left arm
        // boxes 0.25 to each side and 0.1 up.
        Assert.Equal(new[] { at + new Vector3(0, -0.5f, 0), at + new Vector3(0.25f, 0.1f, 0), at + new Vector3(-0.25f, 0.1f, 0) },
            Gizmos.cubes.Select(c => c.center));
        Assert.All(Gizmos.cubes, c => Assert.Equal(Color.red, c.color));
        Assert.Equal(new Vector3(0.4f, 0.1f, 0), Gizmos.cubes[0].size);
    }
}
