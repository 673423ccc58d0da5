/*
 * Copies the player's current sprite once at start and sets flipX when the player faces right, so
 * the copy keeps the player's pose from that moment.
 */
using UnityEngine;

public class MatchPlayerSprite : MonoBehaviour
{
    private GameObject player;
    private SpriteRenderer spr;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        spr = player.GetComponent<SpriteRenderer>();
        GetComponent<SpriteRenderer>().sprite = spr.sprite;

        if (player.GetComponent<CharcterMovement>().facingRight)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
    }

   
}
