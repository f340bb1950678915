/*
 * Logs touch down, move and up for each real touch, and makes the left mouse button act as a touch
 * with finger id 10 when no touch is present, converting each position to world space through the
 * main camera.
 */
using UnityEngine;

public class SimulateTouch : MonoBehaviour
{
   

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //Use Real Touch
        foreach (Touch touch in Input.touches)
        {
            HandleTouch(touch.fingerId, Camera.main.ScreenToWorldPoint(touch.position), touch.phase);
        }

        //Use mouse as touch
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
            }

            // GetMouseButton is also true on the press frame, so that frame reports Began followed
            // by Moved.
            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
            }

            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, Camera.main.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
            }
        }

      

    }

    void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        // Stationary and Canceled phases match no case and are ignored.
        switch (touchPhase)
        {
            case TouchPhase.Began:
                Debug.Log("Touch down");
                break;
            case TouchPhase.Moved:
                Debug.Log("Touch move");
                break;
            case TouchPhase.Ended:
                Debug.Log("Touch up");
                break;

        }
    }


}
