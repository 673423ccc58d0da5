using UnityEngine;

/// <summary>
/// Moves the camera toward the centre of the room the player is currently in.
/// </summary>
public class RoomMovement : MonoBehaviour
{
    private GameObject player;
    private CurrentRoom currRoom;

    private GameObject targetRoom;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        currRoom = player.GetComponent<CurrentRoom>();
    }

    // Update is called once per frame
    void Update()
    {
        // After a respawn the new player's CurrentRoom takes over; until then the last room stays.
        if (currRoom == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                currRoom = player.GetComponent<CurrentRoom>();
            }
        }
        targetRoom = currRoom.currentRoom;

        if (targetRoom != null)
        {
            // speed is a distance per frame, not per second, since deltaTime is not applied, so
            // the pan speed depends on frame rate.
            transform.position = Vector2.MoveTowards(transform.position, targetRoom.transform.position, speed);
            // Forces z to -10 because Vector2 movement sets z to 0, which would put the camera at
            // the sprites' depth.
            transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        }
    }
}
