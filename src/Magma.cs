/*
 * Magma block that breaks under special balls and is restored by water. Start pins its parent and
 * registers it on the left or right side. hitObj holds the ball that is currently being handled,
 * so while it is set, later hits only retire their balls; DestroyOther clears it. GoNormalBall
 * counts fast hits in hitCounter. WaterBall hits clear the damaged state and restore the normal
 * sprite.
 */
using System.Collections;
using UnityEngine;

public class Magma : MonoBehaviour
{
    /// <summary>
    /// Set when a fast hit arrives after the first, with hitCounter past 1; a WaterBall hit clears
    /// it.
    /// </summary>
    public bool isDamaged;
    /// <summary>
    /// Reset to 0 in Start and by a WaterBall while damaged; grows by one for each hit faster than
    /// BLOCK_DESTRUCTION_FACTOR on an axis.
    /// </summary>
    private int hitCounter;
    /// <summary>
    /// Holds a ball from the moment GoNormalBall handles it until DestroyOther clears it, at least
    /// one frame later.
    /// </summary>
    private GameObject hitObj;

    // Use this for initialization

    void Start()
    {
        hitCounter = 0;
        transform.GetComponent<Animator>().enabled = false;
        transform.parent.rigidbody2D.isKinematic = true;

        if
        (
            transform.parent.parent.parent.name == "Left" ||
            transform.parent.parent.parent.name == "LeftBlocks"
        )
        {
            GameManager.instance.leftMagmas.Add(gameObject);
            GameManager.instance.isLeftDestroyed = false;
        }
        else if
        (
            transform.parent.parent.parent.name == "Right" ||
            transform.parent.parent.parent.name == "RightBlocks"
        )
        {
            GameManager.instance.rightMagmas.Add(gameObject);
            GameManager.instance.isRightDestroyed = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag("FireBall") ||
            other.transform.CompareTag("Granade") ||
            other.transform.CompareTag("IceBall") ||
            other.transform.CompareTag("LightBall") ||
            other.transform.CompareTag("GlowBall"))
        {
            // With hitObj set, a second ball arriving in the same window is only retired and
            // cannot add to hitCounter.
            if (hitObj == null)
            {
                GoNormalBall(other.gameObject);
                hitObj = other.gameObject;
            }
            else
            {
                DestroyBall(other.gameObject);
            }

            if (other.transform.CompareTag("FireBall"))
            {
                other.transform.GetComponent<Animator>().SetBool("isDead", true);
            }
        }

        // A WaterBall is frozen and retired without scoring or breaking the magma.
        if (other.transform.CompareTag("WaterBall"))
        {
            other.transform.rigidbody2D.isKinematic = true;
            other.transform.GetComponent<Animator>().SetBool("isDead", true);

            DestroyBall(other.gameObject);

            if (isDamaged)
            {
                isDamaged = false;
                hitCounter = 0;
                transform.GetComponent<SpriteRenderer>().sprite = GameManager.instance.magmaNormalSprite;
            }
        }
        else
        {
            // Every ball on the BaseBall layer except WaterBall is retired here as well, including
            // tagged balls already sent to DestroyBall above.
            string layerName = LayerMask.LayerToName(other.transform.gameObject.layer);
            if (layerName == "BaseBall")
            {
                DestroyBall(other.gameObject);
            }
        }
    }

    void GoNormalBall(GameObject other)
    {
        DestroyBall(other);

        other.transform.GetComponent<BaseBallBase>().isAllowSwype = false;

        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > Constants.BLOCK_DESTRUCTION_FACTOR ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > Constants.BLOCK_DESTRUCTION_FACTOR)
        {
            // From 0, the first fast hit makes the counter 1 and destroys the block after 0.6 s. A
            // fast hit that arrives before then makes it 2 and only swaps in the broken sprite.
            hitCounter++;
            if (hitCounter == 1)
            {
                GameManager.instance.isHittoGlass = true;
                transform.GetComponent<Animator>().enabled = true;
                // The collider becomes a trigger so balls pass through during the 0.6 s before
                // removal; unlike glass, no sound is played.
                transform.GetComponent<BoxCollider2D>().isTrigger = true;
                other.transform.GetComponent<BaseBallBase>().AddScore(gameObject.tag);
                Destroy(gameObject, 0.6f);
            }
            else
            {
                isDamaged = true;
                transform.GetComponent<SpriteRenderer>().sprite = GameManager.instance.magmaBrokenSprite;
            }
        }
    }

    void DestroyBall(GameObject other)
    {
        StartCoroutine(DestroyOther(other));
        StartCoroutine(GenerateNextBall());
    }

    IEnumerator DestroyOther(GameObject other)
    {
        // Bouncing balls wait one second before being frozen; others wait one frame.
        if (other.transform.GetComponent<BaseBallBase>() && other.transform.GetComponent<BaseBallBase>().shouldBounce)
        {
            yield return new WaitForSeconds(1f);
        }
        yield return 0;

        if (other)
        {
            if (other.transform.GetComponent<Animator>())
            {
                other.transform.GetComponent<Animator>().enabled = true;
                other.transform.GetComponent<Animator>().SetBool("isDead", true);   
            }
            if (other.transform.CompareTag("Granade"))
            {
                other.transform.GetComponent<Granade>().OverLapCircle();
            }
            other.rigidbody2D.isKinematic = true;

            // Clearing hitObj lets the next tagged ball go through GoNormalBall again. It is only
            // cleared if the ball still exists.
            hitObj = null;
            // Magma-tagged objects touched by the radius-1 circle swept upward are destroyed 1.2 s
            // later along with the ball.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1f, Vector2.up);

            foreach (RaycastHit2D h in hits)
            {
                if (h.transform.CompareTag("Magma"))
                {
                    Destroy(h.transform.gameObject, 1.2f);
                }
            }
            Destroy(other.gameObject, 1.2f);
        }
    }

    IEnumerator GenerateNextBall()
    {
        // CheckLevel runs NEXT_BALL_WAIT_TIME seconds after each DestroyBall call.
        yield return new WaitForSeconds(Constants.NEXT_BALL_WAIT_TIME);
        BaseBallGenerator.instance.CheckLevel();
    }
}
