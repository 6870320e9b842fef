/*
 * Zooms the main orthographic camera with two-finger pinches and a double tap, keeping its size
 * between half and double the size it had at start. Start records that size once, and every later
 * step compares against it. Update resets the size on a double tap, flags whether the view is
 * zoomed in, logs the pointer position while zoomed in, and then runs the pinch step.
 */
using UnityEngine;

public class MyPinchZoom : MonoBehaviour
{

    Camera camera;
    float origionalScale;
    float camSize;
    Vector2 prevDist = new Vector2(0, 0);
    Vector2 curDist = new Vector2(0, 0);
    Vector2 midPoint = new Vector2(0, 0);
    Vector2 touch1position;
    Vector2 touch2position;

    float MIN_SCALE;
    float MAX_SCALE;

    bool isZoonOut;

    public Camera textCamera;

    void Start()
    {
        camera = Camera.main;
        // The baseline for the double-tap reset and the split point of the two clamp ranges; a
        // start size of 5 gives a range of 2.5 to 10.
        origionalScale = camera.orthographicSize;
        MAX_SCALE = camera.orthographicSize * 2;
        MIN_SCALE = camera.orthographicSize / 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (Input.GetTouch(0).tapCount == 2)
                {
                    camera.orthographicSize = origionalScale;

                }
            }
        }

        // A smaller orthographic size means a closer view, so the flag is true only while zoomed
        // in past the baseline.
        if (camera.orthographicSize < origionalScale)
        {
            isZoonOut = true;

        }

        if (camera.orthographicSize >= origionalScale)
        {
            isZoonOut = false;
        }


        if (isZoonOut)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 pos = textCamera.ScreenToWorldPoint(Input.mousePosition);
                pos.x = pos.x - camera.transform.position.x;
                pos.y = pos.y - camera.transform.position.y;

                print(pos);
            }

        }

        CheckMultiTouch();

    }


    void CheckMultiTouch()
    {
        if (Input.touchCount == 2)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    midPoint = new Vector2((Input.GetTouch(0).position.x + Input.GetTouch(1).position.x) / 2,
                        (Input.GetTouch(0).position.y + Input.GetTouch(1).position.y) / 2);
                    midPoint = Camera.main.ScreenToWorldPoint(midPoint);

                    curDist = (Input.GetTouch(0).position - Input.GetTouch(1).position);
                    // Subtracting each deltaPosition gives last frame's finger positions, so the
                    // two magnitudes compare this frame's spread with the previous one.
                    prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) -
                        (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition));

                    float touchDelta = curDist.magnitude - prevDist.magnitude;

                    // Each frame changes the size by a fixed 0.5, however far the fingers moved.
                    // Spreading clamps to the range from MIN_SCALE to the baseline, and pinching
                    // clamps to the range from the baseline to MAX_SCALE, so crossing the baseline
                    // snaps to it: with a baseline of 5, pinching at size 3 gives 3.5, which is
                    // clamped up to 5.
                    if (touchDelta > 0)
                    {
                        camSize = camera.orthographicSize;
                        camSize += -0.5f;

                        camSize = Mathf.Clamp(camSize, MIN_SCALE, origionalScale);

                        camera.orthographicSize = camSize;
                    }
                    else
                    {
                        if (touchDelta < 0)
                        {
                            camSize = camera.orthographicSize;
                            camSize += 0.5f;

                            camSize = Mathf.Clamp(camSize, origionalScale, MAX_SCALE);

                            camera.orthographicSize = camSize;
                        }

                    }
                }
            }
        }


    }

}
