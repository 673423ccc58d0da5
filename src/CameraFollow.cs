/*
 * Each physics step, eases this object toward the Player-tagged object plus offset with
 * Vector3.SmoothDamp. While no player exists, it searches for one again every step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;
    public Rigidbody2D targetRb;
    public float lerpSpeed;
    public float aheadAmount;
    public Vector3 offset;
    private Vector3 targetPos;
    private Vector3 velocity = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void FixedUpdate()
    {
        if(target != null)
        {
            targetPos = target.transform.position + offset;
            // lerpSpeed is SmoothDamp's smooth time, roughly the seconds needed to reach the
            // target. velocity carries the current speed between calls.
            transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, lerpSpeed);
        }
        else
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }

      

    }
}
