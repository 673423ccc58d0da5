using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    bool canMove;
    public float amount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.G))
        {
            // Once G is pressed, the platform keeps moving for the rest of its life.
            canMove = true;
        }
        if(canMove == true)
        {
            // amount is added per rendered frame, not per second.
            transform.position = new Vector2(transform.position.x + amount, transform.position.y);
        }
    }
}
