using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the hero's position each physics step and, on R, walks it back along that path.
/// </summary>
public class RewindTime : MonoBehaviour
{
    GameObject player;
    public List<Vector3> playerPositions;

    bool recordingPositions;
    public bool isReversing;
    public float reverseTime;

    CharcterMovement moveScript;
    
    //number of positions skipped per rewind step; a number bellow 0 acts as 0
    public int frameSkips;

    //Rewind lenght can be changed to change the amount the character can rewind
    public int frameCount;

    public float rewindResetTime;

    //set variable that is used to checkh if you can rewind again
    public bool canRewind;

    //Effect prefab that is played when the character is moved to a previous position
    public GameObject fadeObject;

    // Start is called before the first frame update
    void Start()
    {
        //find the player in the scene
        player = GameObject.FindGameObjectWithTag("Player");

        //initialize the character movement script
        moveScript = player.GetComponent<CharcterMovement>();

        // Rewind stays locked for rewindResetTime after start so a short history builds first.
        canRewind = false;

        //set a delay until the rewind can be activated after pressing r
        StartCoroutine(RewindReset());
    }

    // Update is called once per frame
    void Update()
    {
        if (!HasPlayer()) return;
        //if pressing the R key then start rewinding and have set comditions be the to determine wether rewinding is allowed what not
        if (Input.GetKeyDown(KeyCode.R) && playerPositions.Count > 0 && canRewind == true)
        {
            //start reversing the player position, have a timer that is the to set the time limitation and after that set reversing mode back to false
            isReversing = true;
            // Stays false until RewindReset finishes after the rewind ends.
            canRewind = false;

            //Have the character not move and to have the clone not maintain clone followers
            player.GetComponent<CharcterMovement>().enabaled = false;
            player.GetComponent<CloneScript>().enabled = false;
        }
        // If rewind is not happening, allow the character to do character stuff and clone stuff
        else if (isReversing == false)
        {
            player.GetComponent<CharcterMovement>().enabaled = true;
            player.GetComponent<CloneScript>().enabled = true;
        }

    }

    private void FixedUpdate()
    {
        if (!HasPlayer()) return;
        //if theres more than wanted in the list, remove the oldes positions 
        if (playerPositions.Count > frameCount)
        {
            // Drops one entry per step, so the list holds at most about frameCount + 1 positions.
            playerPositions.RemoveAt(0);
        }

        //if i wanna rewind, rewind, if not then keep recording
        if (!isReversing)
        {
            playerPositions.Add(player.transform.position);
        }

        //Move the character to each previous position while skipping.
        else if (isReversing == true)
        {
            //if you can still move in list and when you can, move the player and remove the temp value in the list
            if (playerPositions.Count > 1 + frameSkips)
            {
                // With 10 entries and frameSkips = 2, the hero moves to index 7; then 3 entries
                // are removed, leaving 7.
                player.transform.position = playerPositions[playerPositions.Count - 1 - Mathf.Max(frameSkips, 0)];
                Destroy(Instantiate(fadeObject, player.transform.position, player.transform.rotation), rewindResetTime);
                playerPositions.RemoveAt(playerPositions.Count - 1);

                //if you should skip, delete some values to simlate the movement skip
                for (int i = 1; i <= frameSkips; i++)
                {
                    if (playerPositions.Count > 0)
                    {
                        playerPositions.RemoveAt(playerPositions.Count - 1);
                    }
                }

            }

            //if you reach the end, make the rigidbody stop moving so it doesnt have momentum, and make the rewind mode, stop moving, allow movement, and start a counter to the next rewind and allow clone manuevers
            if (playerPositions.Count < 5 || playerPositions.Count <= 1 + frameSkips)
            {
                player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                isReversing = false;
                StartCoroutine(RewindReset());
                player.GetComponent<CharcterMovement>().enabaled = true;
                player.GetComponent<CloneScript>().enabled = true;
            }
        }
    }

    // The player is destroyed on death, so a respawned one is looked up again with a fresh path.
    bool HasPlayer()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerPositions.Clear();
        }
        return player != null;
    }

    //Script bellos are counters
    IEnumerator RewindReset()
    {
        yield return new WaitForSeconds(rewindResetTime);
        canRewind = true;
    }
}
