/*
 * Runs the same swipe test as the mouse version, but for the first touch and in screen pixels
 * rather than world units: Began stores where the finger landed, and Ended compares the lift point
 * with it on each axis, printing a direction for each axis past its threshold.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{

    public float minSwipeDistY;
    public float minSwipeDistX;

    private Vector2 startPos;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is read; other fingers are ignored.
            Touch touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPos = touch.position;
                    break;

                case TouchPhase.Ended:

                    float swipeDistVertical = (new Vector3(0, touch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;

                    if (swipeDistVertical > minSwipeDistY)
                    {
                        // Example: start y 100, end y 40, threshold 50: the distance of 60 passes
                        // and the sign is -1, so "down" prints.
                        float swipeValue = Mathf.Sign(touch.position.y - startPos.y);

                        if (swipeValue > 0)//up swipe
                            print("up");
                        else if (swipeValue < 0)//down swipe
                            print("down");
                    }

                    float swipeDistHorizontal = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;

                    if (swipeDistHorizontal > minSwipeDistX)
                    {
                        float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
                        if (swipeValue > 0)//right swipe
                            print("right");
                        else if (swipeValue < 0)//left swipe
                            print("left");
                    }
                    break;
            }
        }
    }
}
