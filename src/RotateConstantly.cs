using UnityEngine;

/// <summary>
/// Spins the object around z at speed degrees per second.
/// </summary>
public class RotateConstantly : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Multiplying by deltaTime makes the spin rate independent of frame rate.
        this.transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
