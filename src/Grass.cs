/*
 * Grass block that reacts to balls. Start pins its parent and registers it in GameManager's left
 * or right grass list. Special ball tags go to GoBall, which frees the block on a hit faster than
 * 1.5 on either axis. Above BLOCK_DESTRUCTION_FACTOR, GoBall picks an animation from the ball's
 * tag, scores, and destroys the block. DestroyBall then retires the ball, removes nearby Grass,
 * and schedules the level check.
 */
using System.Collections;
using UnityEngine;
public class Grass : MonoBehaviour
{

    // Use this for initialization

    void Start()
    {
        // The kinematic parent keeps the block fixed until a hit releases it, and the disabled
        // animator keeps the break animations from playing early.
        transform.GetComponent<Animator>().enabled = false;
        transform.parent.rigidbody2D.isKinematic = true;

        // Unlike glass, Middle is not a left-side name, so grass under any name other than these
        // four joins neither list.
        if
        (
            transform.parent.parent.parent.name == "Left" ||
            transform.parent.parent.parent.name == "LeftBlocks"
        )
        {
            GameManager.instance.leftGrasses.Add(gameObject);
            GameManager.instance.isLeftDestroyed = false;
        }
        else if
        (
            transform.parent.parent.parent.name == "Right" ||
            transform.parent.parent.parent.name == "RightBlocks"
        )
        {
            GameManager.instance.rightGrasses.Add(gameObject);
            GameManager.instance.isRightDestroyed = false;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag("Poison") &&
            PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioManager.instance.poisonball_explosion.Play();
        }

        // GoBall runs before the ball's isDead flag is set, so the velocity checks read the ball's
        // current speed.
        if (other.transform.CompareTag("Poison") || other.transform.CompareTag("FireBall"))
        {
            GoBall(other.gameObject);
            other.transform.GetComponent<Animator>().SetBool("isDead", true);
        }

        // NormalBall and IceBall are not listed, so grass only breaks for Poison, FireBall,
        // Granade, LightBall, GlowBall and Bullet.
        if (other.transform.CompareTag("Granade") || other.transform.CompareTag("LightBall") || other.transform.CompareTag("GlowBall"))
        {
            GoBall(other.gameObject);
        }

        if (other.transform.CompareTag("Bullet"))
        {
            GoBall(other.gameObject);
        }
        else
        {
            // Every collider that is not a Bullet and sits on the BaseBall layer gets DestroyBall,
            // including balls GoBall has just handled, so their coroutines can start twice.
            string layerName = LayerMask.LayerToName(other.transform.gameObject.layer);
            if (layerName == "BaseBall")
            {
                DestroyBall(other.gameObject);
            }
        }
    }

    void GoBall(GameObject other)
    {

        DestroyBall(other);

        other.transform.GetComponent<BaseBallBase>().isAllowSwype = false;

        // Per-axis test: a velocity of (1.0, 1.6) frees the parent because |y| > 1.5, while (1.4,
        // 1.4) leaves it pinned.
        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > 1.5f ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > 1.5f)
        {
            transform.parent.rigidbody2D.isKinematic = false;
            transform.parent.rigidbody2D.fixedAngle = false;
        }

        if (Mathf.Abs(other.transform.rigidbody2D.velocity.x) > Constants.BLOCK_DESTRUCTION_FACTOR ||
            Mathf.Abs(other.transform.rigidbody2D.velocity.y) > Constants.BLOCK_DESTRUCTION_FACTOR)
        {
            PlaySound();

            GameManager.instance.isHittoGlass = true;
            transform.GetComponent<Animator>().enabled = true;

            // These three flags are checked separately, so the ball's tag chooses which animation
            // the now-enabled animator plays.
            if (other.transform.CompareTag("Granade"))
            {
                transform.GetComponent<Animator>().SetBool("isExplode", true);
            }
            if (other.transform.CompareTag("Poison"))
            {
                transform.GetComponent<Animator>().SetBool("isPoison", true);
            }

            if (other.transform.CompareTag("FireBall"))
            {
                transform.GetComponent<Animator>().SetBool("isBurnt", true);
            }



            // There is no isDead flag here, so a second fast hit within the 0.4 s before Destroy
            // runs goes through the break steps again.
            transform.GetComponent<BoxCollider2D>().isTrigger = true;
            other.transform.GetComponent<BaseBallBase>().AddScore(gameObject.tag);
            Destroy(gameObject, 0.4f);
        }
    }

    private void PlaySound()
    {
        // Plays only with sound on and only if the crack clip is not already playing.
        if (PlayerPrefs.GetInt("Sound") == 1 && !AudioManager.instance.grass_crack.isPlaying)
        {
            AudioManager.instance.grass_crack.Play();
        }
    }

    void DestroyBall(GameObject other)
    {
        StartCoroutine(DestroyOther(other));
        StartCoroutine(GenerateNextBall());
    }

    IEnumerator DestroyOther(GameObject other)
    {
        // A bouncing ball is held for one second before it is frozen and removed.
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
                // Only balls that have an Animator get the death animation; the ball itself is
                // always destroyed 1.2 s later.
                other.transform.GetComponent<Animator>().SetBool("isDead", true);   
            }

            if (other.transform.CompareTag("Granade"))
            {
                other.transform.GetComponent<Granade>().OverLapCircle();   
            }
            other.rigidbody2D.isKinematic = true;

            // Grass uses a radius of 1, half the glass radius, so only Grass-tagged objects in a
            // narrower column swept upward are removed.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 1f, Vector2.up);

            foreach (RaycastHit2D h in hits)
            {
                if (h.transform.CompareTag("Grass"))
                {
                    Destroy(h.transform.gameObject, 1.2f);
                }
            }
            Destroy(other.gameObject, 1.2f);
        }
    }

    IEnumerator GenerateNextBall()
    {
        // The level check comes NEXT_BALL_WAIT_TIME seconds after each DestroyBall, even if the
        // ball only brushed the grass.
        yield return new WaitForSeconds(Constants.NEXT_BALL_WAIT_TIME);
        BaseBallGenerator.instance.CheckLevel();
    }
}
