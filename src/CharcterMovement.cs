/*
 * Runs a 2D platformer character. Update probes a box under the feet and one box on each side,
 * then handles ground jumps, buffered jumps, air jumps, wall jumps and wall sliding. FixedUpdate
 * turns held keys into horizontal speed and handles slides, dash gravity and facing. LateUpdate
 * starts dashes. Shared flags such as grounded, dashing, wallJumping, sliding and the two wall
 * flags link these methods, and coroutines clear timed states after their delays. The jump
 * branches in Update read wall flags from the previous frame, because the side boxes are probed
 * after them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharcterMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so the gizmos are drawn only once the component is running.
    /// </summary>
    private bool m_Started;
    /// <summary>
    /// Gates only the keyboard steering in FixedUpdate; slides, jumps and dashes still respond when
    /// it is false.
    /// </summary>
    public bool enabaled;

    [Header("      Movement Values")]
    public float movementSpeed;
    public float jumpHeight;
    /// <summary>
    /// Seconds that a jump pressed in the air, with no air jump available, stays buffered so it can
    /// fire on landing.
    /// </summary>
    public float jumpMemoryTime;
    private bool delayJump;
    private float lastJumpPressTime;

    [Header("       Movement Acceleration Values")]
    float moveVelocity;
    /// <summary>
    /// Fraction of the gap to the target speed closed per physics step by Mathf.Lerp, which clamps
    /// it to 0..1. Going from 0 toward 10 at 0.2, the speed becomes 2, then 3.6.
    /// </summary>
    public float deccelerationLerp;
    public float accelerationLerp;
    Rigidbody2D rb;
    bool grounded;

    [Header("      Ground Checking")]
    public Vector2 footOffset;
    public LayerMask jumpLayerMask;
    public float footDepth;
    public float footLength;
    private Vector2 groundVelocity;

    private bool onPlatform;
    private float timeLeft;
    private GameObject platform;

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
    /// <summary>
    /// Which wall was last jumped from: 0 none, 1 the right-hand wall, 2 the left-hand wall. A wall
    /// jump is refused from the wall matching the stored value, and ground contact resets it to 0.
    /// </summary>
    public int rightSideJump;
    public float wallJumpResetTime;
    public float wallJumpMemoryTime;
    public bool delayWallJump;
    /// <summary>
    /// When true, rightSideJump is never set, so the same wall can be jumped from again and again.
    /// </summary>
    public bool canJumpOffSameWall;
    private float lastWallJumpTime;

    [Header("      Wall Slide Settings")]
    public float wallSlideVel;
    public float wallSlideAcceleration;

    [Header("      Extra Jump Settings")]
    public int extraJumps;
    public int jumpsLeft;
    /// <summary>
    /// Seconds after a jump, a wall jump or leaving the ground before air jumps are allowed.
    /// </summary>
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
    // Start is called before the first frame update
    void Start()
    {
        m_Started = true;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        facingRight = transform.localScale.x > 0;
        dashing = false;
        wallJumping = false;
        canWallJump = false;
        rightSideJump = 0;
        delayJump = false;
    }

    // Update is called once per frame
    void Update()
    {

      
        // Any collider in jumpLayerMask inside the unrotated foot box, centred at position plus
        // footOffset, counts as ground.
        Collider2D[] cols = Physics2D.OverlapBoxAll(gameObject.transform.position + (Vector3)footOffset, new Vector2(footLength, footDepth),0,jumpLayerMask);
       
        onPlatform = false;
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].tag == "Platform")
            {
                onPlatform = true;
                platform = cols[i].gameObject;
               
            }
        }

        if (onPlatform == true)
        {
            // Parenting makes the character ride along with the platform's transform; it is
            // unparented on the first frame no platform is under the feet.
            transform.parent = platform.transform;
        }
        else
        {
            transform.parent = null;
            
        }

        if (cols.Length != 0)
        {
            // Ground contact refills dash, wall jump and air jumps and clears the same-wall lock.
            // It also closes air jumps until a new countdown ends.
            grounded = true;
            canDash = true;
            canWallJump = true;
            rightSideJump = 0;
            jumpsLeft = extraJumps;
            canDoExtraJump = false;
        } else
        {
            grounded = false;
        }
     

        anim.SetBool("Grounded", grounded);

        if (grounded)
        {
            rb.velocity = new Vector2(rb.velocity.x + groundVelocity.x, rb.velocity.y + groundVelocity.y);
            // A buffered jump fires on the first grounded frame within jumpMemoryTime of the
            // press.
            if (delayJump)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                StartCoroutine(extraJumpCountdown());
                delayJump = false;
            }

        }
        else
        {
            // A new countdown starts on every airborne frame and the first to finish opens air
            // jumps, so walking off a ledge allows them timeBeforeExtraJumps later.
            StartCoroutine(extraJumpCountdown());
        }

        // Ground and air jumps happen only when neither wall flag is set. Wall flags need the
        // character to be airborne, so a press near a wall goes to the wall-jump branches instead.
        // With no ground and no air jump available, the press is buffered for both a landing jump
        // and a wall jump.
        if (Input.GetKeyDown(KeyCode.Space) && !dashing && !againstWallLeft && !againstWallRight)
        {
            if(grounded == true)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                StartCoroutine(extraJumpCountdown());
            } else if(canDoExtraJump == true && jumpsLeft > 0)
            {
                jumpsLeft -= 1;
                rb.velocity = new Vector2(rb.velocity.x, jumpHeight);
                StartCoroutine(extraJumpCountdown());
            } else if(grounded == false )
            {
                delayJump = true;
                delayWallJump = true;
                lastJumpPressTime = Time.time;
                StartCoroutine(delayJumpCountdown());
                StartCoroutine(delayWallJumpCountdown());
            }

        }
        else if (Input.GetKeyDown(KeyCode.Space) && !dashing && !againstWallLeft && againstWallRight && canWallJump && rightSideJump != 1 )
        {
            rb.velocity = new Vector2(-wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;

            if (!canJumpOffSameWall)
            {
                rightSideJump = 1;
            }
          
            // wallJumping blocks steering in FixedUpdate until wallJumpReset ends, so moveVelocity
            // does not overwrite the push-off speed.
            StartCoroutine(wallJumpReset());
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }
        else if (Input.GetKeyDown(KeyCode.Space) && !dashing && againstWallLeft && !againstWallRight && canWallJump && rightSideJump != 2)
        {
            rb.velocity = new Vector2(wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;
            if (!canJumpOffSameWall)
            {
                rightSideJump = 2;
            }        
            StartCoroutine(wallJumpReset());
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }


        Collider2D[] wallCheckRight = Physics2D.OverlapBoxAll(gameObject.transform.position + new Vector3(armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight),0, armLayerMask);
        Collider2D[] wallCheckLeft = Physics2D.OverlapBoxAll(gameObject.transform.position + new Vector3(-armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight), 0, armLayerMask);


        // Wall contact counts only in the air, so both wall flags are false whenever grounded is
        // true.
        if (wallCheckRight.Length != 0 && grounded == false)
        {
            againstWallRight = true;
        }
        else
        {
            againstWallRight = false;
        }

        if (wallCheckLeft.Length != 0 && grounded == false)
        {
            againstWallLeft = true;
        }
        else
        {
            againstWallLeft = false;
        }

        if (againstWallLeft == true || againstWallRight == true)
        {
            // Wall sliding applies only while falling. Vertical speed eases toward -wallSlideVel
            // once per frame; from -10 toward -2 at 0.5, it becomes -6, then -4.
            if (rb.velocity.y < 0)
            {
                rb.velocity = new Vector2(rb.velocity.x, Mathf.Lerp(rb.velocity.y, -wallSlideVel, wallSlideAcceleration));
                anim.SetBool("WallSliding", true);
                jumpsLeft = extraJumps;
            } else
            {
                anim.SetBool("WallSliding", false);
            }
        }
        else
        {
            anim.SetBool("WallSliding", false);
        }

        // With fresh wall flags, a jump pressed in the air within wallJumpMemoryTime fires here as
        // a wall jump once a wall is reached; clearing delayWallJump stops a second firing.
        if (!dashing && !againstWallLeft && againstWallRight && canWallJump && rightSideJump != 1 && delayWallJump == true)
        {
            rb.velocity = new Vector2(-wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;
            delayWallJump = false;
            if (!canJumpOffSameWall)
            {
                rightSideJump = 1;
            }
            StartCoroutine(wallJumpReset());
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }
        else if (!dashing && againstWallLeft && !againstWallRight && canWallJump && rightSideJump != 2 && delayWallJump == true)
        {
            rb.velocity = new Vector2(wallJumpVel.x, wallJumpVel.y);
            wallJumping = true;
            delayWallJump = false;
            if (!canJumpOffSameWall)
            {
                rightSideJump = 2;
            }
            StartCoroutine(wallJumpReset());
            canDoExtraJump = false;
            StartCoroutine(extraJumpCountdown());
        }


    }
    private void FixedUpdate()
    {
        // Left keys win when both directions are held. With neither held, speed eases toward zero
        // by deccelerationLerp.
        if (enabaled && !dashing && !wallJumping && !sliding)
        {
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                moveVelocity = Mathf.Lerp(rb.velocity.x, -movementSpeed, accelerationLerp);
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                moveVelocity = Mathf.Lerp(rb.velocity.x, movementSpeed, accelerationLerp);
            }
            else
            {
                moveVelocity = Mathf.Lerp(rb.velocity.x, 0, deccelerationLerp);
            }
        }
   
        // A slide needs ground, speed above speedRequired and no other move in progress.
        if (Mathf.Abs(rb.velocity.x) > speedRequired && grounded && !sliding && !dashing && !wallJumping && !againstWallRight && !againstWallLeft)
        {
            canSlide = true;
        }
        else
        {
            canSlide = false;
        }

        // Holding S starts a slide. slideVelocity is applied only if a direction key is also held;
        // otherwise the current speed carries on.
        if (Input.GetKey(KeyCode.S) && canSlide)
        {
            sliding = true;
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                rb.velocity = new Vector2(-slideVelocity, rb.velocity.y);
            } else if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                rb.velocity = new Vector2(slideVelocity, rb.velocity.y);
            }
        }
        
        // Leaving the ground, dashing, wall jumping or dropping below speedToExitSlide ends a
        // slide.
        if(grounded == false || dashing || wallJumping || Mathf.Abs(rb.velocity.x) < speedToExitSlide)
        {
            if (sliding == true)
            {
                sliding = false;
            }
        }


        // During a slide the sliding collider replaces the standing one, and speed decays by
        // slideDeaccelerationRate each step: 10 at 0.1 gives 9, then 8.1.
        if (sliding)
        {
            canSlide = false;
            moveVelocity = Mathf.Lerp(rb.velocity.x, 0, slideDeaccelerationRate);
            standingBox.enabled = false;
            slidingBox.enabled = true;
        }
        else
        {
            standingBox.enabled = true;
            slidingBox.enabled = false;
        }

        // Dash and wall-jump velocities are left untouched here so their impulse is not replaced.
        if (!dashing && !wallJumping)
        {
            
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);
            
        }

        anim.SetFloat("xSpeed", Mathf.Abs(moveVelocity));
        anim.SetFloat("ySpeed", rb.velocity.y);
        anim.SetBool("Sliding", sliding);

        // Gravity is off during a dash so it keeps a straight line. An effect copy is spawned
        // every physics step of the dash, and each copy is destroyed after two seconds.
        if (dashing)
        {
            rb.gravityScale = 0;
            Destroy(Instantiate(dashEffect,transform.position,transform.rotation),2f);
        }
        else
        {
            rb.gravityScale = 1;
        }

        // Facing follows the sign of horizontal speed and keeps its last value at zero; touching a
        // wall then overrides it.
        if (rb.velocity.x != 0)
        {
            if (rb.velocity.x > 0 && !facingRight)
            {
                facingRight = true;
            }

            if (rb.velocity.x < 0 && facingRight)
            {
                facingRight = false;
            }
        }

        if (againstWallRight)
        {
            facingRight = true;
        }

        if (againstWallLeft)
        {
            facingRight = false;
        }

        if (facingRight)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }

    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift) && canDash && dashEnabled)
        {
            Vector2 dir = Vector2.zero;

            // Later checks win on opposite keys (D over A, S over W). Normalising gives diagonals
            // unit length, so W with D gives about (0.707, 0.707).
            if (Input.GetKey(KeyCode.W)) { dir.y = 1; }
            if (Input.GetKey(KeyCode.A)) { dir.x = -1; }
            if (Input.GetKey(KeyCode.D)) { dir.x = 1; }
            if (Input.GetKey(KeyCode.S)) { dir.y = -1; }

            dir = dir.normalized;
            Debug.Log(dir);

            // With no direction held, the dash goes horizontally the way the character faces.
            if (dir == Vector2.zero)
            {
                if (facingRight)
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
                rb.velocity = dir * dashVel;
                
            }
            // Starting a dash ends any slide and blocks steering, slides and jumps until
            // DashingTime finishes.
            sliding = false;
            dashing = true;
            StartCoroutine(DashingTime());
            canDash = false;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        //Check that it is being run in Play Mode, so it doesn't try to draw this in Editor mode
        if (m_Started)
        {
            //Draw a cube where the OverlapBox is (positioned where your GameObject is as well as a size)
            Gizmos.DrawWireCube(transform.position + (Vector3)footOffset, new Vector2(footLength,footDepth));
            Gizmos.DrawWireCube(transform.position + new Vector3(armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight));
            Gizmos.DrawWireCube(transform.position + new Vector3(-armOffset.x, armOffset.y, transform.position.z), new Vector2(armDepth, armHeight));

        }
    }


    /// <summary>
    /// When the dash time ends, whatever velocity remains is halved, so a dash at 20 leaves 10.
    /// </summary>
    IEnumerator DashingTime()
    {
        yield return new WaitForSeconds(dashTime);
        dashing = false;
        rb.velocity = rb.velocity / 2;
    }


    IEnumerator wallJumpReset()
    {
        // Every wall jump starts this, so it marks the jump's time for extraJumpCountdown.
        lastWallJumpTime = Time.time;
        yield return new WaitForSeconds(wallJumpResetTime);

        wallJumping = false;
    }

    IEnumerator extraJumpCountdown()
    {
        float startTime = Time.time;
        yield return new WaitForSeconds(timeBeforeExtraJumps);
        // A countdown started before the last wall jump would end its lockout early.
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


    public void Toggle_CanDash(bool boolValue)
    {
        dashEnabled = boolValue;
    }

    public void Toggle_SameSideJump(bool boolValue)
    {
        canJumpOffSameWall = boolValue;
    }
}
