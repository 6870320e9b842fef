/*
 * Glass block that breaks when balls hit it. On Start it pins its parent body and registers itself
 * in GameManager's left or right glass list; the side is chosen by the name of its
 * great-grandparent. Ball collisions go to GoNormalBall, which frees and cracks the block on a
 * moderate hit and scores and destroys it above destroy_factor. DestroyBall starts two coroutines
 * on this block: DestroyOther retires the ball and removes Glass-tagged objects above, and
 * GenerateNextBall asks BaseBallGenerator to check the level. isDead turns off the tag-list
 * handling once the glass has broken.
 */
using System.Collections;
using UnityEngine;


public class Glass : MonoBehaviour
{
    /// <summary>
    /// Set when the glass breaks; after that the first tag list in OnCollisionEnter2D is skipped,
    /// but the Poison, WaterBall, FireBall and layer checks still run.
    /// </summary>
    public bool isDead = false;
    public bool isDamaged = false;
    public Sprite brokenSprite;
    private float destroy_factor;

    // Use this for initialization

    void Start()
    {
        // Speed a ball must exceed on either axis to break the glass; chapter 6 lowers it to 0.2,
        // so slower hits break glass there.
        destroy_factor = Constants.BLOCK_DESTRUCTION_FACTOR;
        if (GameManager.instance.currentChapterId == 6)
        {
            destroy_factor = 0.2f;
        }

        // The animator stays off until a break so the break animation does not play at load, and
        // the kinematic parent holds the block in place until a hit frees it.
        transform.GetComponent<Animator>().enabled = false;
        transform.parent.rigidbody2D.isKinematic = true;

        // Middle counts as the left side; a block under any other great-grandparent joins neither
        // list.
        if
        (
            transform.parent.parent.parent.name == "Left" ||
            transform.parent.parent.parent.name == "LeftBlocks" ||
            transform.parent.parent.parent.name == "Middle"
        )
        {
            GameManager.instance.leftGlasses.Add(gameObject);
            GameManager.instance.isLeftDestroyed = false;
        }
        else if
        (
            transform.parent.parent.parent.name == "Right" ||
            transform.parent.parent.parent.name == "RightBlocks"
        )
        {
            GameManager.instance.rightGlasses.Add(gameObject);
            GameManager.instance.isRightDestroyed = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (!isDead)
        {
            //Base Balls Collision
            if (other.transform.CompareTag("NormalBall") ||
                other.transform.CompareTag("Bullet") ||
                other.transform.CompareTag("Granade") ||
                other.transform.CompareTag("IceBall") ||
                other.transform.CompareTag("FireBall") ||
                other.transform.CompareTag("GlowBall")
            )
            {
                GoNormalBall(other.gameObject);
            }
        }

        // Not gated by isDead, so Poison and WaterBall hits are handled even on glass that is
        // already broken.
        if (other.transform.CompareTag("Poison") ||
            other.transform.CompareTag("WaterBall"))
        {
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
            GoNormalBall(other.gameObject);
        }

        if (other.transform.CompareTag("Poison") && PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioManager.instance.poisonball_explosion.Play();
        }

        if (other.transform.CompareTag("FireBall"))
        {
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
            DestroyBall(other.gameObject);
        }
        else
        {
            // Any object on the BaseBall layer gets DestroyBall here too, whatever the tag checks
            // above did, so one contact can start the coroutines twice.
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

        if (other.transform.CompareTag("NormalBall"))
        {
            other.transform.GetComponent<NormalBall>().SetDeadSprite();
        }

        other.transform.GetComponent<BaseBallBase>().isAllowSwype = false;

        // Each axis is tested on its own rather than the speed: a velocity of (0.5, -1.2) passes
        // because |y| = 1.2 > 1, so the parent body is released to fall and rotate.
        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > 1f ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > 1f)
        {
            transform.parent.rigidbody2D.isKinematic = false;
            transform.parent.rigidbody2D.fixedAngle = false;
            transform.GetComponent<SpriteRenderer>().sprite = brokenSprite;
            isDamaged = true;
        }
        
        // The collider becomes a trigger so later balls pass through, and Destroy waits 0.4 s so
        // the break animation can play.
        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > destroy_factor ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > destroy_factor)
        {
            PlaySound();

            GameManager.instance.isHittoGlass = true;
            transform.GetComponent<Animator>().enabled = true;
            transform.GetComponent<Animator>().SetBool("isBroken", true);
            transform.GetComponent<BoxCollider2D>().isTrigger = true;
            other.transform.GetComponent<BaseBallBase>().AddScore(gameObject.tag);
            isDead = true;
            Destroy(gameObject, 0.4f);
        }
    }

    private void PlaySound()
    {
        // Skipped while the clip is already playing, so several breaks at once don't restart it.
        if (PlayerPrefs.GetInt("Sound") == 1 && !AudioManager.instance.glass_crack.isPlaying)
        {
            AudioManager.instance.glass_crack.Play();
        }
    }

    void DestroyBall(GameObject other)
    {
        StartCoroutine(DestroyOther(other));
        StartCoroutine(GenerateNextBall());
    }

    IEnumerator DestroyOther(GameObject other)
    {
        // A bouncing ball gets one second before it is retired; any other ball waits one frame.
        if (other.transform.GetComponent<BaseBallBase>() && other.transform.GetComponent<BaseBallBase>().shouldBounce)
        {
            yield return new WaitForSeconds(1f);
        }
        yield return 0;

        // Unity's bool test on objects is false once the ball has been destroyed elsewhere during
        // the wait.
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

            // With no distance given, the radius-2 circle is swept upward without limit, and every
            // Glass-tagged object it touches is removed 1.2 s later.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 2f, Vector2.up);

            foreach (RaycastHit2D h in hits)
            {
                if (h.transform.CompareTag("Glass"))
                {
                    Destroy(h.transform.gameObject, 1.2f);
                }
            }
            Destroy(other.gameObject, 1.2f);
        }
    }

    IEnumerator GenerateNextBall()
    {
        // CheckLevel runs NEXT_BALL_WAIT_TIME seconds after each DestroyBall call, whether or not
        // the glass broke.
        yield return new WaitForSeconds(Constants.NEXT_BALL_WAIT_TIME);
        BaseBallGenerator.instance.CheckLevel();
    }
}
