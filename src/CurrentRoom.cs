/*
 * Tracks the Room-tagged trigger this object is inside, and keeps the last one after leaving it.
 */
using UnityEngine;

public class CurrentRoom : MonoBehaviour
{
    public GameObject currentRoom;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Room")
        {
            currentRoom = collision.gameObject;
        }
    }
}
