/*
 * Runs a countdown that starts on a left mouse click, subtracts frame time from totalTime, then
 * stops and refills at zero, showing the remaining seconds on the text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownScript : MonoBehaviour
{
    public Text countdownText;
    public int totalTime;

    float timeLeft;
    public bool countingDown;
    // Start is called before the first frame update
    void Start()
    {
        timeLeft = totalTime;
        countingDown = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0) && countingDown ==false)
        {
            countingDown = true;
        }

        if(countingDown == true)
        {
            timeLeft -= Time.deltaTime;
        }

        if(timeLeft <= 0)
        {
            countingDown = false;
            timeLeft = totalTime;
        }

        // Rounds to one decimal, e.g. 4.37 becomes 43.7, rounds to 44, then shows 4.4.
        countdownText.text = "" + (Mathf.Round(timeLeft * 10.0f) / 10.0f);
    }
}
