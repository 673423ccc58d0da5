using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one level, made from the project's scripts as a scene would place them. Art is a blank
/// placeholder sprite. The example plays it and the tests drive it.
/// </summary>
public class Level
{
    /// <summary>
    /// Ground parts sit on this layer, and the foot and arm checks use 1 &lt;&lt; groundLayer, so
    /// only layer 8 counts as ground or wall; the triggers on layer 0 never do.
    /// </summary>
    public const int groundLayer = 8;

    public readonly GameObject camera, roomCamera, leftRoom, rightRoom;
    public readonly GameObject platform, movingPlatform, spring, saw;
    public readonly Text countdownText;
    public readonly RespawnManager respawnManager;
    public readonly RewindTime rewind;
    /// <summary>What never moves or changes, left out of the printed list of objects.</summary>
    public readonly List<GameObject> fixedParts = new List<GameObject>();

    /// <summary>
    /// This is looked up on every use, so it follows a respawned player; the tests expect null
    /// while the player is dead.
    /// </summary>
    public static GameObject player => GameObject.FindGameObjectWithTag("Player");

    public Level()
    {
        // This comes before any object is made, so each Level, one per test, starts from the
        // engine's reset state.
        Engine.Reset();

        // Ground: a floor with a gap between x 14 and 16, and a wall at each side.
        Fixed(Box("Left wall", -8, 5, 2, 10, groundLayer));
        // The first floor spans x -9 to 14 and the second 16 to 49, which leaves the gap; both
        // tops are at y 0.
        Fixed(Box("Floor", 2.5f, -0.5f, 23, 1, groundLayer));
        Fixed(Box("Floor", 32.5f, -0.5f, 33, 1, groundLayer));
        Fixed(Box("Right wall", 48, 5, 2, 10, groundLayer));

        // The platform spans y 0 to 0.4, resting on the floor, and the Platform tag lets a player
        // standing on it be carried along.
        platform = Box("Platform", -5, 0.2f, 2, 0.4f, groundLayer, "Platform");
        MoveBetweenPoints between = platform.AddComponent<MoveBetweenPoints>();
        between.speed = 1;
        between.point1 = Fixed(Point("Point 1", -5, 0.2f));
        between.point2 = Fixed(Point("Point 2", -2, 0.2f));

        movingPlatform = Box("Moving platform", 38, 0.2f, 2, 0.4f, groundLayer, "Platform");
        // It moves 0.02 per frame once started; the tests expect it 0.2 further ten frames after
        // G.
        movingPlatform.AddComponent<MovingPlatform>().amount = 0.02f;

        // Triggers on the Default layer.
        spring = Box("Spring", 34, 0.1f, 0.6f, 0.2f, 0, "Spring", true);
        spring.AddComponent<Animator>();
        saw = Box("Saw", 44, 0.6f, 0.8f, 0.8f, 0, "Death", true);
        saw.AddComponent<RotateConstantly>().speed = 180;
        // It is made 1 by 1 and RoomResize sets the scale, which the tests expect to be 60 by
        // 33.75, so the two rooms, 60 apart, meet at x 30.
        leftRoom = Fixed(Box("Room 1", 0, 5, 1, 1, 0, "Room", true));
        leftRoom.AddComponent<RoomResize>();
        rightRoom = Fixed(Box("Room 2", 60, 5, 1, 1, 0, "Room", true));
        rightRoom.AddComponent<RoomResize>();

        // The tests check that the clone and the trails show this same sprite instance.
        GameObject playerPrefab = PlayerPrefab(new Sprite());

        camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0.5f, -10);
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.lerpSpeed = 0.3f;
        // A z of -10 keeps the camera in front of the 2D plane at z 0.
        follow.offset = new Vector3(0, 0, -10);
        roomCamera = new GameObject("Room camera");
        roomCamera.transform.position = new Vector3(0, 5, -10);
        roomCamera.AddComponent<RoomMovement>().speed = 1;

        // This must agree with the position reset's resetPos; a player centred at y 0.5 has its
        // 1-high box resting on the floor top at 0.
        GameObject respawnPoint = Fixed(Point("Respawn point", 0, 0.5f));
        respawnManager = Fixed(new GameObject("Respawn manager")).AddComponent<RespawnManager>();
        respawnManager.respawnTime = 1;
        respawnManager.RespawnPoint = respawnPoint;
        respawnManager.playerPrefab = playerPrefab;
        PlayerPosReset posReset = Fixed(new GameObject("Position reset")).AddComponent<PlayerPosReset>();
        // This is below the floor top at 0, so falling through the gap resets the player.
        posReset.yResetLevel = -10;
        posReset.resetPos = new Vector2(0, 0.5f);
        // Like the position reset, the rewind finds the player by tag, so it stays in the scene.
        rewind = Fixed(new GameObject("Rewind")).AddComponent<RewindTime>();
        rewind.fadeObject = Effect("Rewind ghost", 0.05f, true);
        rewind.frameCount = 100;
        rewind.frameSkips = 2;
        rewind.rewindResetTime = 1;

        GameObject countdown = Fixed(new GameObject("Countdown"));
        countdownText = countdown.AddComponent<Text>();
        CountdownScript timer = countdown.AddComponent<CountdownScript>();
        timer.countdownText = countdownText;
        timer.totalTime = 3;

        // The first player comes from the same prefab, and at the same point, as a respawned one.
        Object.Instantiate(playerPrefab, respawnPoint.transform.position, Quaternion.identity);
    }

    static GameObject PlayerPrefab(Sprite art)
    {
        GameObject prefab = Prefab("Player", "Player");
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<Animator>();
        // The art faces left, so the player's renderer is flipped; the clone and trails flip it alike.
        SpriteRenderer renderer = prefab.AddComponent<SpriteRenderer>();
        renderer.sprite = art;
        renderer.flipX = true;
        // The standing box is 0.5 wide and 1 high and centred, so its bottom is at -0.5.
        BoxCollider2D standing = prefab.AddComponent<BoxCollider2D>();
        standing.size = new Vector2(0.5f, 1);
        // It is half as high and moved down 0.25, so its bottom is also at -0.5 and the player
        // stays grounded when the boxes swap.
        BoxCollider2D sliding = prefab.AddComponent<BoxCollider2D>();
        sliding.size = new Vector2(0.5f, 0.5f);
        sliding.offset = new Vector2(0, -0.25f);
        sliding.enabled = false;

        CharcterMovement move = prefab.AddComponent<CharcterMovement>();
        move.enabaled = true;
        move.movementSpeed = 6;
        move.jumpHeight = 3.5f;
        move.jumpMemoryTime = 0.1f;
        move.accelerationLerp = 0.2f;
        move.deccelerationLerp = 0.2f;
        // The foot box is centred on the bottom edge of both collision boxes; the tests check its
        // size of 0.4 by 0.1 there.
        move.footOffset = new Vector2(0, -0.5f);
        move.footLength = 0.4f;
        move.footDepth = 0.1f;
        move.jumpLayerMask = 1 << groundLayer;
        move.dashEnabled = true;
        move.dashVel = 15;
        move.dashTime = 0.15f;
        move.dashEffect = Effect("Dash trail", 0.1f, true);
        // 0.25 is the player's half width, so the arm boxes sit on the side edges, mirrored when
        // facing left.
        move.armOffset = new Vector2(0.25f, 0.1f);
        move.armLayerMask = 1 << groundLayer;
        move.armDepth = 0.2f;
        move.armHeight = 0.6f;
        // The tests expect exactly this velocity after jumping off the left wall.
        move.wallJumpVel = new Vector2(5, 4);
        move.wallJumpResetTime = 0.2f;
        move.wallJumpMemoryTime = 0.1f;
        move.wallSlideVel = 1;
        move.wallSlideAcceleration = 0.5f;
        move.extraJumps = 1;
        move.timeBeforeExtraJumps = 0.1f;
        move.standingBox = standing;
        move.slidingBox = sliding;
        // The run speed of 6 is above 4, so a running player can slide; a slide starts at 9 and
        // ends below 2.
        move.speedRequired = 4;
        move.slideVelocity = 9;
        move.speedToExitSlide = 2;
        move.slideDeaccelerationRate = 0.05f;

        CloneScript clone = prefab.AddComponent<CloneScript>();
        // The clone is left untagged, so Level.player and other lookups by the Player tag never
        // return it.
        clone.clone = Prefab("Clone");
        clone.clone.AddComponent<SpriteRenderer>();
        clone.teleportReadyEffect = Effect("Teleport ready", 0.05f, false);
        // The effect loses 0.01 alpha a frame: it is at 0.9 after ten frames and gone within about
        // a hundred.
        prefab.AddComponent<Death>().bloodEffect = Effect("Blood", 0.01f, false);
        springScript bounce = prefab.AddComponent<springScript>();
        bounce.upwardVel = 8;
        bounce.horizontalMultiplier = 1;
        prefab.AddComponent<CurrentRoom>();
        return prefab;
    }

    GameObject Fixed(GameObject part)
    {
        fixedParts.Add(part);
        return part;
    }

    static GameObject Point(string name, float x, float y)
    {
        var point = new GameObject(name);
        point.transform.position = new Vector3(x, y, 0);
        return point;
    }

    static GameObject Box(string name, float x, float y, float width, float height, int layer, string tag = "Untagged", bool trigger = false)
    {
        GameObject box = Point(name, x, y);
        box.layer = layer;
        box.tag = tag;
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { tag = tag, isPrefab = true };

    /// <summary>A fading effect; a dash trail or rewind ghost also shows the player's sprite.</summary>
    static GameObject Effect(string name, float fadeAmount, bool matchPlayer)
    {
        GameObject effect = Prefab(name);
        effect.AddComponent<SpriteRenderer>();
        if (matchPlayer) effect.AddComponent<MatchPlayerSprite>();
        effect.AddComponent<FadeOverTime>().fadeAmount = fadeAmount;
        return effect;
    }
}
