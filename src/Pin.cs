/*
 * Handles a breakable pin. It registers with the game manager's left or right list according to
 * its parent's name, and it reacts to collisions from tagged blocks and from BaseBall-layer balls.
 * After a one-second delay it hides itself, leaves its list and joins levelPins. Block hits score
 * through DestroyPin, while ball hits go through DestroyBall, which scores through the ball unless
 * the ball is tagged LightBall.
 */
using UnityEngine;
using System.Collections;

public class Pin : MonoBehaviour
{

    internal bool isDead;
    public Sprite damaged;
    public Sprite dead;

    public Vector3 originPosition;

    bool inLeft;
    bool inRight;

    void Awake()
    {
        if (GameManager.instance.isAllowBallPlus)
        {
            GameManager.instance.totalPins++;
        }

        originPosition = this.transform.localPosition;
    }

    void OnEnable()
    {
        // "Middle" counts as left. A pin under any other parent joins neither list and sets
        // neither flag, so RemoveFromlist leaves both lists unchanged for it.
        if (this.transform.parent.name == "Left" || this.transform.parent.name == "LeftBlocks" 
            || this.transform.parent.name == "Middle")
        {
            GameManager.instance.leftPins.Add(this.gameObject);
            inLeft = true;
        }
        else if (this.transform.parent.name == "Right" || this.transform.parent.name == "RightBlocks")
        {
            GameManager.instance.rightPins.Add(this.gameObject);
            inRight = true;
        }
    }

 
    void OnCollisionEnter2D(Collision2D other)
    {
        string layerHit = LayerMask.LayerToName(other.gameObject.layer);

        if(this.transform.GetComponent<SpriteRenderer>().sprite != dead && (other.transform.tag == "Glass" || other.transform.tag == "Grass" || other.transform.tag == "Ice"
            || other.transform.tag == "Magma" || other.transform.tag == "Rock"))
        {
            // A hit from a tagged block breaks the pin once, for 2000; a pin already showing its
            // dead sprite is breaking already.
            DestroyPin();
        }



        if (layerHit == "BaseBall" && !isDead)
        {
            // While its isHitToPin flag stays set, a ball breaks no further pin.
            if (other.transform.GetComponent<BaseBallBase>().isHitToPin)
            {

            }
            else
            {
                DestroyBall(other.gameObject);
            } 


        }
    }



    void DestroyBall( GameObject other)
    {
        other.transform.GetComponent<BaseBallBase>().isAllowSwype = false;
        other.transform.GetComponent<BaseBallBase>().isHitToPin = true;
        GameManager.instance.isHittoGlass = true;
        isDead = true;
        // A LightBall marks the pin dead without scoring, without changing its sprite and without
        // hiding it. Because the block check tests the sprite rather than isDead, such a pin can
        // still be broken by a block.
        if (!other.transform.CompareTag("LightBall"))
        {
            other.transform.GetComponent<BaseBallBase>().AddScore(this.gameObject.tag);
            this.transform.GetComponent<SpriteRenderer>().sprite = dead;
            StartCoroutine(DestroySelf(other.tag));
        }
 
    }

    void DestroyPin()
    {
        GameManager.instance.isHittoGlass = true;
        isDead = true;
        GameManager.instance.chapterScoreAmount += Constants.PIN_POINT;
        GameManager.instance.chapterScore.text =  GameManager.instance.chapterScoreAmount.ToString();
        this.transform.GetComponent<SpriteRenderer>().sprite = dead;
        StartCoroutine(DestroySelf("NormalBall"));


    }


    IEnumerator DestroySelf(string tag)
    {
        // The wait keeps the dead sprite on screen for a second before the pin is hidden and its
        // collider switched off.
        yield return new WaitForSeconds(1);
        RemoveFromlist();
        this.transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
        this.transform.GetComponent<BoxCollider2D>().enabled = false;
        // DestroyPin passes "NormalBall", so outside boss play a block hit always lowers
        // totalPins; a ball hit lowers it unless the ball carries one of the three listed tags.
        if (!GameManager.instance.isBossGamePlay && tag != "BlackHole" && tag != "EarthQuake" && tag != "LightBall")
        {
            GameManager.instance.totalPins--;
        }


        GameManager.instance.levelPins.Add(this.gameObject);
    }

    void PlaySound()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioManager.instance.pin_damage.Play();
        }
    }

    void RemoveFromlist()
    {
        if (inLeft)
        {
            GameManager.instance.leftPins.Remove(this.gameObject);
        }
        else if (inRight)
        {
            GameManager.instance.rightPins.Remove(this.gameObject);
        }
    }

}
