using UnityEngine;

/// <summary>
/// Z leaves a clone at this object's position. A second Z moves this object to the clone and
/// destroys it.
/// </summary>
public class CloneScript : MonoBehaviour
{
    //Clone prefab
    public GameObject clone;

    //Temp vars storign spawned clone
    public bool cloneSpawned;
    GameObject temp;

    //get the player for position data
    GameObject player;
    SpriteRenderer spr;

    public GameObject teleportReadyEffect;
    CharcterMovement chrC;

    GameObject cloneTemp;

    public float shiftAmount;


    // Start is called before the first frame update
    void Start()
    {
        //Find the player in the scene
        player = GameObject.FindGameObjectWithTag("Player");

        //Get the player's sprite renderer to add to the clone's sprite renderer
        spr = player.GetComponent<SpriteRenderer>();
        // Looked up on the Player-tagged object, not on this object.
        chrC = player.GetComponent<CharcterMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        //If the z key is pressed, spawn the clone or swap to it
        if (Input.GetKeyDown(KeyCode.Z))
        {
            //if clone is not spawned, spawn in the clone
            if(cloneSpawned == false)
            {
                cloneTemp = GameObject.Instantiate(clone, transform.position, transform.rotation);
                // Copies the sprite frame showing at spawn time; the clone does not animate with
                // the hero.
                cloneTemp.GetComponent<SpriteRenderer>().sprite = spr.sprite;

                // The clone's x-scale sign is set once from the hero's facing flag at spawn time.
                if (player.GetComponent<CharcterMovement>().facingRight == true)
                {
                    cloneTemp.transform.localScale = new Vector3(-Mathf.Abs(cloneTemp.transform.localScale.x), cloneTemp.transform.localScale.y, cloneTemp.transform.localScale.z);
                }
                else
                {
                    cloneTemp.transform.localScale = new Vector3(Mathf.Abs(cloneTemp.transform.localScale.x), cloneTemp.transform.localScale.y, cloneTemp.transform.localScale.z);
                }
                cloneSpawned = true;

            }
            else
            {
                // cloneTemp is only assigned while cloneSpawned is true, so the swap always has a
                // clone to read.
                transform.position = cloneTemp.transform.position;
                Destroy(cloneTemp);
                cloneSpawned = false;

            }
        }

    }

    private void FixedUpdate()
    {
        if (cloneSpawned == true)
        {
            // One effect is spawned per physics step while a clone exists, and each lasts 1
            // second.
            Destroy(Instantiate(teleportReadyEffect, player.transform.position, player.transform.rotation),1);
        }
    }
}
