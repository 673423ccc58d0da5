/*
 * Runs the example level's other behaviours and checks the objects they leave in Engine.scene: the
 * following cameras, a clone to swap with, a click countdown, room cameras, the saw and respawn,
 * fading effects, moving platforms, falling back from a gap, rewinding and a spring. Many checks
 * are repeated after a death and respawn, to show each behaviour finds the new player object
 * rather than keeping the old one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The other scripts in the example's level: cameras, rooms, powers, death, effects, platforms.</summary>
public class WorldTests : LevelTest
{
    /// <summary>
    /// Fails unless exactly one scene object has this name, then returns it.
    /// </summary>
    GameObject Only(string name) => Assert.Single(Engine.scene, o => o.name == name);

    /// <summary>Drops the player on the saw and runs until the respawned one has stood for a while.</summary>
    void DieAndRespawn()
    {
        // (44, 0.6) is on the saw: the player is gone one frame later and back within 60.
        Place(44, 0.6f);
        Run(1);
        Assert.Null(player);
        Run(60);
        Assert.NotNull(player);
    }

    [Fact]
    public void CameraEasesToThePlayerAndFindsTheNextOne()
    {
        Place(40, 0.5f);
        Run(10);
        // Ten frames in, the camera is between x 10 and 39; after 110 it sits on the player at z
        // -10.
        Assert.InRange(level.camera.transform.position.x, 10, 39);
        Run(100);
        Near(new Vector3(40, 0.5f, -10), level.camera.transform.position);
        DieAndRespawn();
        Run(100);
        Near(new Vector3(0, 0.5f, -10), level.camera.transform.position);
    }

    [Fact]
    public void CloneIsLeftAndSwappedTo()
    {
        Run(5);
        // Z leaves a clone with the player's sprite where the player stands; a second Z moves the
        // player to the clone's x and removes the clone.
        Run(1, KeyCode.Z);
        GameObject clone = Only("Clone");
        Assert.Equal(player.transform.position, clone.transform.position);
        Assert.Same(player.GetComponent<SpriteRenderer>().sprite, clone.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(-1, clone.transform.localScale.x);
        Run(30, KeyCode.D);
        Assert.Contains(Engine.scene, o => o.name == "Teleport ready" && o.transform.position.x > 1);
        Run(1, KeyCode.Z);
        Assert.Equal(clone.transform.position.x, player.transform.position.x);
        Assert.Null(Engine.scene.FirstOrDefault(o => o.name == "Clone"));
    }

    [Fact]
    public void CountdownRunsFromAClickAndRefills()
    {
        // The click frame plus 49 more make one second, so the count reads 2; ten frames later 1.2
        // seconds have passed and it reads 1.8; by 3.2 seconds it has run out and shows 3 again,
        // staying there with no new click.
        Run(1);
        Assert.Equal("3", level.countdownText.text);
        Run(1, KeyCode.Mouse0);
        Run(49);
        Assert.Equal("2", level.countdownText.text);
        Run(10);
        Assert.Equal("1.8", level.countdownText.text);
        Run(100);
        Assert.Equal("3", level.countdownText.text);
        Run(10);
        Assert.Equal("3", level.countdownText.text);
    }

    [Fact]
    public void ClicksWhileCountingChangeNothing()
    {
        Run(1, KeyCode.Mouse0);
        Run(50);
        Run(1, KeyCode.Mouse0);
        Assert.Equal("2", level.countdownText.text);
    }

    [Fact]
    public void RoomCameraGoesToThePlayersRoomAlsoAfterRespawn()
    {
        Run(1);
        Assert.Equal(new Vector2(60, 33.75f), (Vector2)level.leftRoom.transform.localScale);
        Place(32, 0.5f);
        Run(70);
        Assert.Equal(level.rightRoom, player.GetComponent<CurrentRoom>().currentRoom);
        Near(new Vector3(60, 5, -10), level.roomCamera.transform.position);
        DieAndRespawn();
        Run(60);
        Near(new Vector3(0, 5, -10), level.roomCamera.transform.position);
    }

    [Fact]
    public void SawKillsThePlayerAndLeavesBlood()
    {
        Run(1);
        // References are taken first, since player and move read null once the player is
        // destroyed.
        SpriteRenderer renderer = player.GetComponent<SpriteRenderer>();
        CharcterMovement movement = move;
        Place(44, 0.6f);
        Run(1);
        Assert.Null(player);
        Assert.False(renderer.enabled || movement.enabled);
        Near(new Vector3(44, 0.6f, 0), Only("Blood").transform.position);
    }

    [Fact]
    public void RespawnPutsOnePlayerAtTheRespawnPoint()
    {
        Run(1);
        Place(44, 0.6f);
        // Still gone 46 frames after reaching the saw, but within ten more exactly one new player
        // stands at x 0, and waiting longer adds no second one.
        Run(45);
        Assert.Null(player);
        Run(10);
        Assert.Single(Engine.scene, o => o.tag == "Player");
        Assert.Equal(0, player.transform.position.x);
        Run(60);
        Assert.Single(Engine.scene, o => o.tag == "Player");
    }

    [Fact]
    public void EffectsFadeAndGo()
    {
        Place(44, 0.6f);
        Run(1);
        SpriteRenderer blood = Only("Blood").GetComponent<SpriteRenderer>();
        Run(10);
        // A tenth of the alpha is gone after ten frames, and the blood is removed within 105.
        Assert.Equal(0.9f, blood.color.a, 3);
        Run(95);
        Assert.DoesNotContain(Engine.scene, o => o.name == "Blood");
    }

    [Fact]
    public void TrailsShowThePlayersSpriteFlippedByFacing()
    {
        Run(5);
        // Facing right, the trail sprite is flipped; after turning left it is not.
        Run(1, KeyCode.LeftShift);
        Run(2);
        SpriteRenderer trail = Engine.scene.First(o => o.name == "Dash trail").GetComponent<SpriteRenderer>();
        Assert.Same(player.GetComponent<SpriteRenderer>().sprite, trail.sprite);
        Assert.True(trail.flipX);
        Run(30, KeyCode.A);
        Run(1, KeyCode.LeftShift, KeyCode.A);
        Run(2);
        Assert.False(Engine.scene.First(o => o.name == "Dash trail").GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void PlatformGoesBetweenItsPoints()
    {
        // The platform is at x -4 after one second, between -2.1 and -2 after three, and one unit
        // further left after four.
        Run(50);
        Assert.Equal(-4, level.platform.transform.position.x, 2);
        Run(100);
        float x = level.platform.transform.position.x;
        Assert.InRange(x, -2.1f, -2);
        Run(50);
        Assert.Equal(x - 1, level.platform.transform.position.x, 2);
    }

    [Fact]
    public void MovingPlatformMovesAfterG()
    {
        Run(10);
        // The moving platform stays at 38 until G, then has moved 0.2 over the press frame and the
        // nine after it.
        Assert.Equal(38, level.movingPlatform.transform.position.x);
        Run(1, KeyCode.G);
        Run(9);
        Assert.Equal(38.2f, level.movingPlatform.transform.position.x, 3);
    }

    [Fact]
    public void FallingThroughTheGapPutsThePlayerBackAlsoAfterRespawn()
    {
        DieAndRespawn();
        // x 15 is over the gap; within 100 frames the player is put back at (0, 0.5).
        Place(15, 0.5f);
        Run(100);
        Near(new Vector3(0, 0.5f, 0), player.transform.position);
    }

    [Fact]
    public void RewindWalksBackAlongTheRecordedPath()
    {
        Run(55, KeyCode.D);
        float x = player.transform.position.x;
        // R stops the movement and clone scripts while reversing, and holding D meanwhile does not
        // stop the player going back.
        Run(1, KeyCode.R);
        RewindTime rewind = level.rewind;
        Assert.True(rewind.isReversing && !move.enabaled && !player.GetComponent<CloneScript>().enabled);
        Run(5, KeyCode.D);
        Assert.True(player.transform.position.x < x - 0.5f);
        Assert.Contains(Engine.scene, o => o.name == "Rewind ghost");
        Run(40);
        Assert.False(rewind.isReversing);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.True(move.enabaled && player.GetComponent<CloneScript>().enabled);

        // A respawned player is rewound along its own path only.
        DieAndRespawn();
        // No position from the life that ended at x 44 is kept, so the rewind follows the new
        // player's path only.
        Assert.DoesNotContain(rewind.playerPositions, p => p.x > 40);
        Run(55, KeyCode.D);
        x = player.transform.position.x;
        Run(1, KeyCode.R);
        Run(5);
        Assert.True(player.transform.position.x < x - 0.5f);
        for (int i = 0; i < 60 && rewind.isReversing; i++) Run(1);
        Assert.InRange(player.transform.position.x, 0, 0.5f);
    }

    [Fact]
    public void RewindEndsWhateverTheFrameSkips()
    {
        // Below 0 acts as 0; 4 steps a full history of 100 down to exactly 5 positions.
        foreach (int skips in new[] { -2, 4 })
        {
            level.rewind.frameSkips = skips;
            Run(120);
            Run(30, KeyCode.D);
            Run(1, KeyCode.R);
            for (int i = 0; i < 120 && level.rewind.isReversing; i++) Run(1);
            Assert.False(level.rewind.isReversing);
            Assert.InRange(player.transform.position.x, 0, 0.1f);
        }
    }

    [Fact]
    public void RewindWaitsForItsCooldownAndStopsWithFewPositions()
    {
        // R after 41 frames is refused; after 62 it starts the rewind.
        Run(40, KeyCode.D);
        RewindTime rewind = level.rewind;
        Run(1, KeyCode.R);
        Assert.False(rewind.isReversing);
        Run(20);
        Run(1, KeyCode.R);
        Assert.True(rewind.isReversing);
        while (rewind.isReversing) Run(1);
        // The rewind ends with two to five positions left, and R right after it ends is refused
        // again.
        Assert.InRange(rewind.playerPositions.Count, 2, 5);
        Run(1);
        Run(1, KeyCode.R);
        Assert.False(rewind.isReversing);
    }

    [Fact]
    public void SawTurnsAtItsSpeed()
    {
        Run(50);
        // 50 frames are one second, so the saw has turned 180 degrees.
        Assert.Equal(180, level.saw.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void SpringThrowsThePlayerUpAndPlaysExtend()
    {
        Run(1);
        // With no extra jump, landing on the spring at x 34 sets the upward speed to 8 and gives
        // the extra jump back.
        move.jumpsLeft = 0;
        Place(34, 0.5f);
        Run(1);
        Assert.Equal(8, body.velocity.y);
        Assert.Equal(1, move.jumpsLeft);
        Assert.Equal("Extend", level.spring.GetComponent<Animator>().state);
    }
}
