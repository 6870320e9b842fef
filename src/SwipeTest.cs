/*
 * Launches a ball by mouse drag. DetectTouch records the start world point on press, keeps looking
 * under the pointer for a BaseBall-layer ball that allows swiping while the button is held, and
 * calls DoSwipe on release if it found such a ball.
 */
using UnityEngine;

public class SwipeTest : MonoBehaviour
{

    Vector3 startPosition;
    Vector3 endPosition;

    GameObject hittedBall;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


    void DetectTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GetInitialPosition();
        }

        if (Input.GetMouseButton(0))
        {
            CheckSwipe();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (hittedBall)
            {
                DoSwipe();
            }
        }
    }


    void GetInitialPosition()
    {
        startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void CheckSwipe()
    {
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero-direction raycast only finds a collider at the pointer itself. Once a ball is
        // found it stays chosen, even if the pointer moves off it.
        RaycastHit2D hit = Physics2D.Raycast(mouseWorldPos, Vector3.zero);
        string layerHit = string.Empty;
        if (hit)
        {
            layerHit = LayerMask.LayerToName(hit.transform.gameObject.layer);
        }

        if (hit)
        {
            if (layerHit == "BaseBall")
            {
                if (hit.transform.GetComponent<BaseBallBase>().isAllowSwype)
                {
                    hittedBall = hit.transform.gameObject;
                }
            }
        }
    }

    void DoSwipe()
    {
        print("do swipe callled");
        endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The force points from the press point toward the release point with a fixed strength of
        // 375 × 1.2 × 1.8 = 810, however far the drag went.
        Vector3 direction = startPosition - endPosition;    //the direction of the shot
        direction.Normalize();

        hittedBall.rigidbody2D.AddForce(-direction * 375f * 1.2f * 1.8f);



        hittedBall.transform.GetComponent<BaseBallBase>().isAllowSwype = false;
        hittedBall = null;
    }
}
