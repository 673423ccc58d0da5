using UnityEngine;


public class springScript : MonoBehaviour
{
    //vertical vel to set
    public float upwardVel;

    //Rigidbody of the player for raising his vel up
    Rigidbody2D rb;

    //Variable for chr move script to reset the jumps as he lands, if he has already jumped
    CharcterMovement chrM;
    public float horizontalMultiplier;

    // Start is called before the first frame update
    void Start()
    {
        //setting the rigidbody and character movement scripts of the player
        rb = GetComponent<Rigidbody2D>();
        chrM = GetComponent<CharcterMovement>();
    }

    /// <summary>
    /// This sits on the player, so collision is the spring's collider.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //if you touch a prefab tagged as spring, fling the player up
        if (collision.tag == "Spring")
        {
            //settin jumps back to max for this extra jump element
            chrM.jumpsLeft = chrM.extraJumps;

            Debug.Log("Stood On Spring");
            Debug.Log(transform.up);

            //flinging the player up
            rb.velocity = new Vector2(collision.transform.up.x * upwardVel * horizontalMultiplier, collision.transform.up.y * upwardVel);
       
            //play the animation
            collision.GetComponent<Animator>().Play("Extend");
        }
    }

}
