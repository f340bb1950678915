using UnityEngine;

public enum Swipe { None, Up, Down, Left, Right };

/// <summary>
/// Reads one swipe from a touch or the left mouse button: on the frame the press is released,
/// swipeDirection names the way it moved if it moved at least minSwipeLength pixels; on every
/// other frame it is None.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public static Swipe swipeDirection;
    public float minSwipeLength = 50f;
    Vector2 pressPosition;

    void Update()
    {
        swipeDirection = Swipe.None;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                pressPosition = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                release(touch.position);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            release(Input.mousePosition);
        }
    }

    void release(Vector2 position)
    {
        Vector2 delta = position - pressPosition;
        if (delta.magnitude < minSwipeLength)
        {
            return;
        }
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            swipeDirection = delta.x > 0 ? Swipe.Right : Swipe.Left;
        }
        else
        {
            swipeDirection = delta.y > 0 ? Swipe.Up : Swipe.Down;
        }
    }
}
