/*
 * On entering a Death-tagged trigger, this hides the sprite, stops movement, spawns the blood
 * effect at the current position and destroys this object.
 */
using UnityEngine;

public class Death : MonoBehaviour
{
    public GameObject bloodEffect;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Death")
        {
            Debug.Log("Death");
           GetComponent<SpriteRenderer>().enabled = false;
            GetComponent< CharcterMovement>().enabled = false;
            Instantiate(bloodEffect, transform.position, transform.rotation);
          
            Destroy(this.gameObject);
        }
    }
}
