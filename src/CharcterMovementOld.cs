using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Reads jump and dash keys in Update and LateUpdate and applies run, gravity and sprite facing in
/// FixedUpdate. It expects a Rigidbody2D and an Animator on the same object.
/// </summary>
public class CharcterMovementOld : MonoBehaviour
{
    /**
        CharcterMovement Script
    */
    /**
        VARIABLES
    */
    public bool enabaled;

    private bool m_Started;

    [Header("      Movement Values")]

    public float movementSpeed;
    public float jumpHeight;
    public float jumpMemoryTime;
    bool delayJump;
    float lastJumpPressTime;

    [Header("       Movement Acceleration Values")]

    private float moveVelocity;
    public float deccelerationLerp;
    public float accelerationLerp;

    private Rigidbody2D rb;

    bool grounded;

    [Header("      Ground Checking")]

    public Vector2 footOffset;
    public LayerMask jumpLayerMask;
    public float footDepth;
    public float footLength;
    private Vector2 groundVelocity;

    private bool onPlatform;
    private float timeLeft;
    GameObject platform;

    [Header("      Dash Settings")]
    public float dashVel;
    public bool dashEnabled;
    bool dashing;
    bool canDash;
    public float dashTime;

    public GameObject dashEffect;

    [Header("      Wall Checking")]
    public Vector2 armOffset;
    public LayerMask armLayerMask;
    public float armDepth;
    public float armHeight;
    bool againstWallRight;
    bool againstWallLeft;

    [Header("      Wall Jump Settings")]
    public Vector2 wallJumpVel;
    bool wallJumping;
    bool canWallJump;
    public int rightSideJump; //this variable is to turn on and off the ability to wall jump from the same wall after one jump // 0 = none, 1 = right jump, 2 = left jump
    public float wallJumpResetTime;
    public float wallJumpMemoryTime;
    public bool delayWallJump;
    public bool canJumpOffSameWall;
    float lastWallJumpTime;

    [Header("      Wall Slide Settings")]
    public float wallSlideVel;
    public float wallSlideAcceleration;

    [Header("      Extra Jump Settings")]
    public int extraJumps;
    public int jumpsLeft;
    public float timeBeforeExtraJumps;
    public bool canDoExtraJump;

    Animator anim;

    [Header("      Slide Settings")]
    public float slideDeaccelerationRate;
    public bool canSlide;
    public bool sliding;
    public BoxCollider2D standingBox;
    public BoxCollider2D slidingBox;
    public float speedRequired;
    public float slideVelocity;
    public float speedToExitSlide;

    public bool facingRight = true;

    /**
        MAIN FUNCTION START
    */
    void Start()
    {
        // Set if the script has started
        m_Started = true;

        // Set variable of Rigidbody
        rb = GetComponent<Rigidbody2D>();

        // Set Animator Variable 
        anim = GetComponent<Animator>();

        // See if sprite is facing to the right. This is to make sure that when you jump against a wall the character faces the correct way when spriting
        facingRight = transform.localScale.x > 0;

        // Disable dashing, wall jumping, and wall jumping from the same side
        dashing = false;
        wallJumping = false;
        canWallJump = false;
        rightSideJump = 0;

        // Clear any remembered jump press
        delayJump = false;
    }

    /**
        MAIN FUNCTION UPDATE
    */
    void Update()
    {
        //Get a list of all objects that are within your character's feet that passes the layer mask
        Collider2D[] hitSomething = Physics2D.OverlapBoxAll(gameObject.transform.position + (Vector3)footOffset, new Vector2(footLength, footDepth), 0, jumpLayerMask);

        // See if you are touching the platform,
        // If you are on a moving platform, make your self the child of the platform, if not then have no parent
        int i = 0;
        // Reset every frame so the hero is unparented on the first frame its feet stop touching a
        // Platform-tagged collider. If several platforms are hit, the last one in the array
        // becomes the parent.
        onPlatform = false;
        while (i < hitSomething.Length)
        {
            if (hitSomething[i].tag == "Platform")
            {
                onPlatform = true;
                platform = hitSomething[i].gameObject;
            }
            i++;
        }
        if (onPlatform)
        {
            // Parenting to the platform makes the hero ride along with the platform's transform.
            transform.parent = platform.transform;
        }
        else
        {
            transform.parent = null;
        }

        //Check if feet is touching ground and then allow jumping. If not then don't allow jumping.
        if (hitSomething.Length != 0)
        {
            // Any collider in jumpLayerMask under the feet counts as ground, platforms included.
            // Landing refills the dash, wall jump and extra jumps and clears the same-wall lock.
            grounded = true;
            canDash = true;
            canWallJump = true;
            rightSideJump = 0;
            jumpsLeft = extraJumps;
            // Held false while grounded, so an extra jump only opens once a countdown finishes
            // after leaving the ground.
            canDoExtraJump = false;
        }
        else
        {
            grounded = false;
        }

        i = 0;

        // Play animations
        anim.SetBool("Grounded",grounded);

        /**
            JUMPING
        */
        if (grounded)
        {
            // Makes it so agents can be on a conveyer belt and be thrown off by riding off it while still maintaining juice
            rb.velocity = new Vector2(rb.velocity.x + groundVelocity.x, rb.velocity.y + groundVelocity.y);
            
            // if you press space before you touch the ground, it saves that space press as a jump and does it as soon as you touch the ground
            if (delayJump)
            {
                // A buffered press fires on the first grounded frame, as long as the memory
                // coroutine has not cleared it yet.
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);

                StartCoroutine(extraJumpCountdown());

                delayJump = false;
            }
        }

        //check the variable times to see if you are allowed to attempt a doublejump
        else
        {
            // A new countdown starts on every airborne frame. Each one sets canDoExtraJump after
            // timeBeforeExtraJumps, so extra jumps open that long after leaving the ground.
            StartCoroutine(extraJumpCountdown());
        }

        /**
            NORMAL JUMPING ON GROUND
        */
        if (Input.GetKeyDown(KeyCode.Space) && dashing == false && againstWallLeft == false && againstWallRight == false)
        {
            // if you are against ground, jump
            if (grounded)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                StartCoroutine(extraJumpCountdown());
            }

            // if you are not against ground, go through a check to see if you are allowed to double jump
            else if (canDoExtraJump == true && jumpsLeft > 0)
            {
                // jumpsLeft counts only air jumps; the ground jump does not spend one. With
                // extraJumps = 1 the hero gets one jump in the air.
                jumpsLeft -= 1;
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                StartCoroutine(extraJumpCountdown());
            }

            //if you are not against anything and are not allowed to jump, remember the press for a short time until you hit something
            else if (grounded == false)
            {
                // Both memories are cleared by their coroutines jumpMemoryTime and
                // wallJumpMemoryTime after the latest press.
                delayJump = true;

                delayWallJump = true;
                lastJumpPressTime = Time.time;
                StartCoroutine(delayJumpCountdown());
                StartCoroutine(delayWallJumpCountdown());
            }
        }

        /**
            WALL JUMPING
        */

        //Check if the player is making a valid wall jump
        else if (Input.GetKeyDown(KeyCode.Space) && dashing == false && againstWallLeft == false && againstWallRight == true && canWallJump == true && rightSideJump != 1)
        {
            // The sign is applied here, so wallJumpVel.x is a magnitude; a right wall pushes the
            // hero to negative x.
            rb.velocity = new Vector2(-wallJumpVel.x, wallJumpVel.y);
            // While wallJumping is true, FixedUpdate ignores run input so the push away from the
            // wall is not cancelled. wallJumpReset clears it.
            wallJumping = true;

            if (canJumpOffSameWall == false)
            {
                // 1 blocks another jump off a right wall until the hero lands (reset on landing)
                // or wall jumps off the left wall.
                rightSideJump = 1;
            }

            // Reset the testing to see if the player can wall jump from the same after a certain amount of time
            StartCoroutine(wallJumpReset());

            // Make the player not able to make an extra jump if he wall jumps
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }
        else if (Input.GetKeyDown(KeyCode.Space) && dashing == false && againstWallLeft == true && againstWallRight == false && canWallJump == true && rightSideJump != 2)
        {
            rb.velocity = new Vector2(wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;

            if (canJumpOffSameWall == false)
            {
                // 2 blocks another jump off a left wall, mirroring the right-wall lock.
                rightSideJump = 2;
            }
            StartCoroutine(wallJumpReset());

            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }


        //Making arms hit check
        // The right box sits at +armOffset.x and the left box mirrors it at -armOffset.x.
        Collider2D[] hitSomethingOnRightSide = Physics2D.OverlapBoxAll(gameObject.transform.position + new Vector3(armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight), 0, armLayerMask);
        Collider2D[] hitSomethingOnLeftSide = Physics2D.OverlapBoxAll(gameObject.transform.position + new Vector3(-armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight), 0, armLayerMask);

        i = 0;
        while (i < hitSomethingOnRightSide.Length)
        {
            i++;
        }
        i = 0;
        while (i < hitSomethingOnLeftSide.Length)
        {
            i++;
        }

        // Walls only count while airborne, so standing next to a wall still allows a normal ground
        // jump.
        if (hitSomethingOnRightSide.Length != 0 && grounded == false)
        {
            againstWallRight = true;
        }
        else
        {
            againstWallRight = false;
        }

        //Checking if colliders on the left touch anything
        if (hitSomethingOnLeftSide.Length != 0 && grounded == false)
        {
            againstWallLeft = true;
        }
        else
        {
            againstWallLeft = false;
        }

        /**
            WALL SLIDING
        */
        //wall sliding
        if ((againstWallLeft == true || againstWallRight == true) && rb.velocity.y < 0)
        {
            // Eases fall speed toward -wallSlideVel by a fraction per frame. With vy = -10,
            // wallSlideVel = 2 and wallSlideAcceleration = 0.5, the result is -6.
            rb.velocity = new Vector2(rb.velocity.x, Mathf.Lerp(rb.velocity.y, -wallSlideVel, wallSlideAcceleration));
            anim.SetBool("WallSliding",true);
            // Sliding on a wall refills the extra jumps.
            jumpsLeft = extraJumps;
        }
        else
        {
            anim.SetBool("WallSliding", false);
        }

        // Sees if a remembered jump press can be used as a wall jump now that you are touching a wall
        if (dashing == false && againstWallLeft == false && againstWallRight == true && canWallJump == true && rightSideJump != 1 && delayWallJump == true)
        {
            rb.velocity = new Vector2(-wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;
            delayWallJump = false;

            if (canJumpOffSameWall == false)
            {
                rightSideJump = 1;
            }

            // Reset the testing to see if the player can wall jump from the same after a certain amount of time
            StartCoroutine(wallJumpReset());

            // Make the player not able to make an extra jump if he wall jumps
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());

            return;
        }
        else if (dashing == false && againstWallLeft == true && againstWallRight == false && canWallJump == true && rightSideJump != 2 && delayWallJump == true)
        {
            rb.velocity = new Vector2(wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;

            delayWallJump = false;

            if (canJumpOffSameWall == false)
            {
                rightSideJump = 2;
            }
            StartCoroutine(wallJumpReset());

            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }
    }

    /**
        NORMAL PHYSICS UPDATE
    */
    void FixedUpdate()
    {
        /**
            MOVING
        */
        if (enabaled && dashing == false && wallJumping == false && sliding == false )
        {
            //going left
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                // Move left using lerp and rigidbody
                moveVelocity = Mathf.Lerp(rb.velocity.x, -movementSpeed, accelerationLerp);
            }

            //going right
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                // Move right using lerp and rigidbody
                moveVelocity = Mathf.Lerp(rb.velocity.x, movementSpeed, accelerationLerp);
            }

            // not doing anything
            else
            {
                // Each physics step moves vx a fraction toward zero. With vx = 8 and
                // deccelerationLerp = 0.25 the values are 6, then 4.5.
                moveVelocity = Mathf.Lerp(rb.velocity.x, 0, deccelerationLerp);
            }

            // Add your desired velocity to your current velocity
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);

            // Animator receives absolute run speed, so left and right share one value.
            anim.SetFloat("xSpeed", Mathf.Abs(moveVelocity));
            anim.SetFloat("ySpeed", rb.velocity.y);
        }

        /**
            STOPPING DASH SO YOU DONT FLOAT
        */
        // While dashing, turn off gravity and leave a dash effect behind
        if (dashing)
        {
            // Zero gravity keeps the dash path straight for dashTime.
            rb.gravityScale = 0;
            // One effect is spawned per physics step while dashing, and each is destroyed after 2
            // seconds.
            Destroy(Instantiate(dashEffect, transform.position, transform.rotation), 2);
        }

        //If not dashing then use normal gravity
        else
        {
            // Gravity is always restored to 1, whatever scale the Rigidbody2D started with.
            rb.gravityScale = 1;
        }
        /**
            FLIPPING THE SPRITE
        */
        if (rb.velocity.x != 0)
        {
            if (rb.velocity.x > 0 && facingRight == false)
            {
                facingRight = true;
            }
            if (rb.velocity.x < 0 && facingRight == true)
            {
                facingRight = false;
            }
        }

        // Wall contact overrides velocity-based facing, so the hero faces the wall it is touching.
        if (againstWallRight == true)
        {
            facingRight = true;
        }
        if (againstWallLeft == true)
        {
            facingRight = false;
        }

        if (facingRight == true)
        {
            // Facing is stored only in the sign of localScale.x; its magnitude is kept.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }

    }

    /**
        LATE UPDATE
    */
    void LateUpdate()
    {
        /**    
            DASHING
        */

        if (Input.GetKeyDown(KeyCode.LeftShift) && canDash == true && dashEnabled == true)
        {
            // D wins over A, and S wins over W, when both keys of a pair are held.
            Vector2 keyvel = Vector2.zero;

            if (Input.GetKey(KeyCode.W))
            {
                keyvel.y = 1f;
            }
            if (Input.GetKey(KeyCode.A))
            {
                keyvel.x = -1f;
            }
            if (Input.GetKey(KeyCode.D))
            {
                keyvel.x = 1f;
            }
            if (Input.GetKey(KeyCode.S))
            {
                keyvel.y = -1;
            }

            // Normalizing keeps diagonal dashes at the same speed: (1,1) becomes about
            // (0.707,0.707).
            keyvel = keyvel.normalized;

            Debug.Log(keyvel);

            // With no direction key held, the dash goes horizontally toward the facing side.
            if (keyvel == Vector2.zero)
            {
                if (facingRight == true)
                {

                    Debug.Log("dash right");
                    rb.velocity = new Vector2(dashVel, 0);
                }
                else
                {
                    Debug.Log("dash left");
                    rb.velocity = new Vector2(-dashVel, 0);
                }
            }
            else
            {
                rb.velocity = keyvel * dashVel;
            }

            dashing = true;
            StartCoroutine(DashingTime());
            // The dash is refilled only on landing.
            canDash = false;
        }

    }

    /**
        MAKING GIZMOS
    */
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // m_Started is set only in Start, so the check boxes are drawn only after the script has
        // started.
        if (m_Started)
        {
            Gizmos.DrawWireCube(transform.position + (Vector3)footOffset, new Vector2(footLength, footDepth));
            Gizmos.DrawWireCube(transform.position + new Vector3(armOffset.x,armOffset.y, transform.position.z), new Vector2(armDepth, armHeight));
            Gizmos.DrawWireCube(transform.position + new Vector3(-armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight));
        }
    }

    /**
        ALL CUSTOM FUNCTIONS
    */

    /* DASHING 
    */
    IEnumerator DashingTime()
    {
        yield return new WaitForSeconds(dashTime);
        dashing = false;
        // Halving velocity at the end of a dash keeps some momentum without the full dash speed.
        rb.velocity = rb.velocity/2;
    }

    /**
        WALL JUMPING
    */
    IEnumerator wallJumpReset()
    {
        // Every wall jump starts this, so it marks the jump's time for extraJumpCountdown.
        lastWallJumpTime = Time.time;
        yield return new WaitForSeconds(wallJumpResetTime);
        wallJumping = false;
    }

    /**
        EXTRA JUMPS
    */
    IEnumerator extraJumpCountdown()
    {
        float startTime = Time.time;
        yield return new WaitForSeconds(timeBeforeExtraJumps);
        // Only ever sets the flag to true; landing and wall jumps set it back to false. A
        // countdown started before the last wall jump would end its lockout early.
        if (startTime >= lastWallJumpTime) canDoExtraJump = true;
    }

    // Only the latest press's countdowns clear the remembered jump.
    IEnumerator delayJumpCountdown()
    {
        float startTime = Time.time;
        yield return new WaitForSeconds(jumpMemoryTime);
        if (startTime >= lastJumpPressTime) delayJump = false;
    }

    IEnumerator delayWallJumpCountdown()
    {
        float startTime = Time.time;
        yield return new WaitForSeconds(wallJumpMemoryTime);
        if (startTime >= lastJumpPressTime) delayWallJump = false;
    }

    /**
        TOGGLE GAME VARIABLE FUNCTIONS
    */
    public void Toggle_CanDash(bool boolValue)
    {
        dashEnabled = boolValue;
    }

    public void Toggle_SameSideJump(bool boolValue)
    {
        canJumpOffSameWall = boolValue;
    }
}
