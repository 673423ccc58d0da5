/*
 * Looks up the Player-tagged object every frame. While none exists a countdown runs, and when it
 * reaches zero a new player is spawned from playerPrefab at RespawnPoint and the countdown
 * restarts.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour
{
    public float respawnTime;
    public float timeLeft;
    public GameObject RespawnPoint;
    private GameObject player;
    public GameObject playerPrefab;


    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        timeLeft = respawnTime;
    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            timeLeft -= Time.deltaTime;
        }

        if (timeLeft <= 0)
        {
            Instantiate(playerPrefab, RespawnPoint.transform.position, transform.rotation);
            timeLeft = respawnTime;
        }

    }
}
