/*
 * Loops an idle/active animation, and once other code sets moveBall it slides the object toward
 * targetPosition at 4 units per second, spinning it unless it is tagged Bullet.
 */
using UnityEngine;
using System.Collections;

public class NormalBallAnimation : MonoBehaviour
{
    internal Vector3 targetPosition;
    internal bool moveBall;
    float speed = 4f;
    float rotateSpeed = 15f;


    void OnEnable()
    {
        StartCoroutine(startAnimation());

    }
    // Update is called once per frame
    void Update()
    {
        if (moveBall)
        {
            if (!this.transform.CompareTag("Bullet"))
            {
                RotateBall();
            }
            MoveBall();


        }


    }


    IEnumerator startAnimation()
    {
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        this.transform.GetComponent<Animator>().SetBool("isIdle", false);
        yield return new WaitForSeconds(Random.Range(1f, 5f));
        this.transform.GetComponent<Animator>().SetBool("isIdle", true);

        // Each cycle starts a fresh coroutine, so the loop runs until the object is disabled,
        // switching isIdle after random waits of 1–3 and 1–5 seconds.
        StartCoroutine(startAnimation());
    }

    void MoveBall()
    {
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, Time.deltaTime * speed);
    }

    void RotateBall()
    {
        if (this.transform.position.x < targetPosition.x)
        {
            // Nothing here sets it back to positive, so once the ball has been left of its target
            // it keeps spinning clockwise.
            rotateSpeed = -15.0f;
        }

        if (this.transform.position != targetPosition)
        {
            Vector3 rotation = this.transform.eulerAngles;
            rotation.z += rotateSpeed;
            this.transform.localEulerAngles = rotation;

        }
        else
        {
            this.transform.localEulerAngles = Vector3.zero;
        }
    }
}
