/*
 * Moves the object back and forth between two points at speed units per second. It switches target
 * whenever it comes within 0.05 units of a point, measured in x and y only.
 */
using UnityEngine;

public class MoveBetweenPoints : MonoBehaviour
{
    public float speed;
    public GameObject point1;
    public GameObject point2;

    /// <summary>
    /// Starts false, so the first trip heads to point2.
    /// </summary>
    private bool towardsPoint1;

    // Update is called once per frame
    void Update()
    {
        if (towardsPoint1)
        {
            transform.position = Vector3.MoveTowards(transform.position,point1.transform.position, speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, point2.transform.position, speed*Time.deltaTime);
        }

        if(Vector2.Distance(transform.position,point1.transform.position) < 0.05f)
        {
            towardsPoint1 = false;
        }

        if (Vector2.Distance(transform.position, point2.transform.position) < 0.05f)
        {
            towardsPoint1 = true;
        }
    }

  
}
