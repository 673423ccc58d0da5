/*
 * Lowers the sprite's alpha by fadeAmount each physics step and destroys the object once alpha
 * reaches zero. At 0.02 per step, full opacity takes about 50 steps.
 */
using UnityEngine;

public class FadeOverTime : MonoBehaviour
{
    private SpriteRenderer spr;
    public float fadeAmount;
    // Start is called before the first frame update
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
      
            if (spr.color.a > 0)
            {
                spr.color = new Vector4(spr.color.r, spr.color.g, spr.color.b, spr.color.a - fadeAmount);
            }
        
       if(spr.color.a <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
