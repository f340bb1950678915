/*
 * Animates a UI Text from currentNumber toward setTo. Writing a new setTo starts a run that moves
 * the value in fixed steps and shows it rounded to whole numbers, then snaps the text to the
 * target once the value passes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmoothCounter : MonoBehaviour
{

    public GameObject UIText;
    public float currentNumber;
    public float setTo;
    private float runTarget;
    private float timeNext;
    private float forward;
    public bool stop;
    private float runGap;
    private float timeRate = 0.001f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A new setTo starts a run; runTarget keeps the target of the current run.
        if(setTo != runTarget )
        {
            if(currentNumber< setTo)
            {
                forward = 1;
            }
            else  if (currentNumber> setTo)
            {
                forward = -1;
            }
            runTarget = setTo;
            // The step is runGap / (0.05 / timeRate) = runGap / 50, so going from 0 to 100 moves 2
            // per step.
            runGap = Mathf.Abs(setTo - currentNumber);
            timeNext = Time.time + timeRate;
            stop = false;
        }
        // At most one step runs per frame, and timeNext advances only 0.001 per step, so at normal
        // frame rates it lags Time.time and a step happens every frame.
        if (Time.time > timeNext && !stop)
        {

            if (forward == -1)
            {
                currentNumber = currentNumber - ((runGap / (0.05f / timeRate)));
            }
            if (forward == 1)
            {
                currentNumber = currentNumber + ((runGap / (0.05f / timeRate)));
            }
            timeNext += timeRate;
            UIText.GetComponent<Text>().text = currentNumber.ToString("F0");


            // The check is strict, so going from 0 to 100 stops at 102 after 51 steps while the
            // text shows 100; currentNumber keeps the overshoot.
            if (forward == 1 && currentNumber > runTarget)
            {
                stop = true;
                UIText.GetComponent<Text>().text = runTarget.ToString("F0");
            }
            if (forward == -1 && currentNumber <    runTarget)
            {
                stop = true;
                UIText.GetComponent<Text>().text = runTarget.ToString("F0");
            }
            if (setTo != runTarget)
            {
                stop = true;
            }
        }
    }
}
