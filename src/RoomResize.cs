using UnityEngine;

/// <summary>
/// Scales the room to match the screen resolution.
/// </summary>
public class RoomResize : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A 1920x1080 screen gives a scale of (60, 33.75, 1).
        transform.localScale = new Vector3(Screen.width/2f, Screen.height/2f,1)/16;
    }
}
