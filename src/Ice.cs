/*
 * Ice block that melts under balls. Start pins its parent and adds it to GameManager's left or
 * right ice list. Collisions go to GoBall, which frees the block on a fast enough hit and melts,
 * scores and destroys it above BLOCK_DESTRUCTION_FACTOR. GoBall always ends by calling
 * DestroyBall, which retires the ball, removes nearby Ice, and schedules the level check.
 */
using System.Collections;
using UnityEngine;

public class Ice : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The animator stays off until a melt, and the kinematic parent holds the block still
        // until a hit of speed over 1 frees it.
        transform.GetComponent<Animator>().enabled = false;
        transform.parent.rigidbody2D.isKinematic = true;

        // A great-grandparent named anything other than these four leaves the block out of both
        // lists, and neither side flag is cleared.
        if
        (
            transform.parent.parent.parent.name == "Left" ||
            transform.parent.parent.parent.name == "LeftBlocks"
        )
        {
            GameManager.instance.leftIces.Add(gameObject);
            GameManager.instance.isLeftDestroyed = false;
        }
        else if
        (
            transform.parent.parent.parent.name == "Right" ||
            transform.parent.parent.parent.name == "RightBlocks"
        )
        {
            GameManager.instance.rightIces.Add(gameObject);
            GameManager.instance.isRightDestroyed = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // WaterBall, FireBall and Poison set the ball's isDead flag before GoBall runs; IceBall
        // and Granade go to GoBall with their animator untouched.
        if (other.transform.CompareTag("WaterBall"))
        {
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
            GoBall(other.gameObject);
        }
        if (other.transform.CompareTag("FireBall"))
        {
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
            GoBall(other.gameObject);
        }
        if (other.transform.CompareTag("Poison"))
        {
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                AudioManager.instance.poisonball_explosion.Play();
            }
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
            GoBall(other.gameObject);
        }

        if (other.transform.CompareTag("IceBall") || other.transform.CompareTag("Granade"))
        {
            GoBall(other.gameObject);
        }

        // This else pairs only with the LightBall/GlowBall test, so a WaterBall, FireBall, Poison,
        // IceBall or Granade on the BaseBall layer also reaches DestroyBall here, after GoBall has
        // already called it.
        if (other.transform.CompareTag("LightBall") || other.transform.CompareTag("GlowBall"))
        {
            GoBall(other.gameObject);
        }
        else
        {
            string layerName = LayerMask.LayerToName(other.transform.gameObject.layer);
            if (layerName == "BaseBall")
            {
                DestroyBall(other.gameObject);
            }
        }
    }

    void GoBall(GameObject other)
    {
        other.transform.GetComponent<BaseBallBase>().isAllowSwype = false;

        // Each axis is compared separately: a velocity of (-1.3, 0.2) frees the parent because |x|
        // = 1.3 > 1.
        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > 1f ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > 1f)
        {
            transform.parent.rigidbody2D.isKinematic = false;
            transform.parent.rigidbody2D.fixedAngle = false;
        }

        // Melting uses the shared constant, not a chapter override, and leaves the collider solid
        // during the 0.4 s before Destroy.
        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > Constants.BLOCK_DESTRUCTION_FACTOR ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > Constants.BLOCK_DESTRUCTION_FACTOR)
        {
            PlaySound();

            GameManager.instance.isHittoGlass = true;
            transform.GetComponent<Animator>().enabled = true;
            transform.GetComponent<Animator>().SetBool("isMelted", true);
            other.transform.GetComponent<BaseBallBase>().AddScore(gameObject.tag);
            Destroy(gameObject, 0.4f);
        }
        // DestroyBall runs last, so the velocity checks above use the ball before DestroyOther
        // freezes it.
        DestroyBall(other);
    }

    private void PlaySound()
    {
        // Only starts the clip when sound is on and it is idle, so overlapping melts play it once.
        if (PlayerPrefs.GetInt("Sound") == 1 && !AudioManager.instance.ice_crack.isPlaying)
        {
            AudioManager.instance.ice_crack.Play();
        }
    }

    void DestroyBall(GameObject other)
    {
        StartCoroutine(DestroyOther(other));
        StartCoroutine(GenerateNextBall());
    }

    IEnumerator DestroyOther(GameObject other)
    {
        // Bouncing balls stay in play one second longer; others are retired after one frame.
        if (other.transform.GetComponent<BaseBallBase>() && other.transform.GetComponent<BaseBallBase>().shouldBounce)
        {
            yield return new WaitForSeconds(1f);
        }
        yield return 0;

        // Skips everything if the ball was already destroyed during the wait.
        if (other)
        {
            if (other.transform.GetComponent<Animator>())
            {
                other.transform.GetComponent<Animator>().enabled = true;
                other.transform.GetComponent<Animator>().SetBool("isDead", true);   
            }
            other.rigidbody2D.isKinematic = true;

            // The radius-1 circle swept upward catches Ice-tagged objects above this block, each
            // destroyed 1.2 s later along with the ball.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1f, Vector2.up);

            foreach (RaycastHit2D h in hits)
            {
                if (h.transform.CompareTag("Ice"))
                {
                    Destroy(h.transform.gameObject, 1.2f);
                }
            }
            Destroy(other.gameObject, 1.2f);
        }
    }

    IEnumerator GenerateNextBall()
    {
        // Hands control back to BaseBallGenerator once the wait has passed.
        yield return new WaitForSeconds(Constants.NEXT_BALL_WAIT_TIME);
        BaseBallGenerator.instance.CheckLevel();
    }
}
