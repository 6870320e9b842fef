/*
 * Detects mouse swipes each frame by saving the press point in world space and, on release,
 * comparing it with the release point on each axis separately, printing a direction for each axis
 * whose distance exceeds its threshold; one drag can print both a vertical and a horizontal
 * direction.
 */
using UnityEngine;

public class MySwipeDetector : MonoBehaviour
{

    public float minSwipeDistY;
    public float minSwipeDistX;

    private Vector2 startPos;

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Only y differs between the two vectors, so this is |endY - startY|; with the
            // thresholds left at 0, any nonzero move counts.
            float swipeDistVertical = (new Vector3(0, endPosition.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;

            if (swipeDistVertical > minSwipeDistY)
            {
                float swipeValue = Mathf.Sign(endPosition.y - startPos.y);

                if (swipeValue > 0)//up swipe
                    print("up");
                else if (swipeValue < 0)//down swipe
                    print("down");
            }

            float swipeDistHorizontal = (new Vector3(endPosition.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;

            if (swipeDistHorizontal > minSwipeDistX)
            {
                float swipeValue = Mathf.Sign(endPosition.x - startPos.x);
                if (swipeValue > 0)//right swipe
                    print("right");
                else if (swipeValue < 0)//left swipe
                    print("left");
            }
        }
    }
}
