using UnityEngine;

public class PlayerPosReset : MonoBehaviour
{
    GameObject player;
    public int yResetLevel;
    public Vector2 resetPos;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Runs in LateUpdate, so the check sees the position after this frame's movement.
    /// </summary>
    private void LateUpdate()
    {
        // The player is destroyed on death, so a respawned one is looked up again.
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        if (player != null && player.transform.position.y < yResetLevel)
        {
            player.transform.position = resetPos;
        }
    }

}
