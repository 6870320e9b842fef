/*
 * Makes a rock block react to thrown balls: it registers with GameManager on its side, and a ball
 * hitting hard enough cracks it, scores once, animates its break and later removes it. Each
 * touching ball is scheduled for removal and followed by a request for the next ball after a fixed
 * wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rock : MonoBehaviour 
{

	int hitCounter;
	public Sprite rockCrack;
	bool isDead;
	public bool isDamaged;

	// Use this for initialization
	void Start () 
	{

		GetComponent<Animator> ().enabled = false;

		// The side is read from the great-grandparent's name, so the rock needs three ancestors;
		// any other name registers it on neither side.
		if(transform.parent.parent.parent.name == "Left" || transform.parent.parent.parent.name == "LeftBlocks")
		{
			GameManager.instance.leftRocks.Add (gameObject);
			GameManager.instance.isLeftDestroyed = false;
		}
		else if (transform.parent.parent.parent.name == "Right" || transform.parent.parent.parent.name == "RightBlocks")
		{
			GameManager.instance.rightRocks.Add (gameObject);
			GameManager.instance.isRightDestroyed = false;
		}
	}


	void OnCollisionEnter2D(Collision2D other)
	{
		bool isGoBall = other.transform.CompareTag("NormalBall")||other.transform.CompareTag("Bullet")||other.transform.CompareTag("Granade") ||
			other.transform.CompareTag("Poison") || other.transform.CompareTag("LightBall") || other.transform.CompareTag("GlowBall") && !isDead;
		if(isGoBall)
		{
			GoBall(other.gameObject);
		}

		// GoBall has passed its ball to DestroyBall already, so the layer test below takes only
		// the others; a poison ball plays its explosion here.
		if(other.transform.CompareTag("Poison"))
		{

			if(PlayerPrefs.GetInt("Sound")==1)
			{
				AudioManager.instance.poisonball_explosion.Play();
			}

			other.transform.GetComponent<Animator>().SetBool("isDead", true);

		}
		else
		{
			string layerHit = LayerMask.LayerToName(other.transform.gameObject.layer);

			if(layerHit == "BaseBall" && !isGoBall)
			{
				DestroyBall(other.gameObject);
			}
		}
	} 

	void GoBall(GameObject other)
	{
		
		if (other.transform.CompareTag ("NormalBall"))
		{
			other.transform.GetComponent <NormalBall> ().SetDeadSprite();
		}

		DestroyBall (other.gameObject);
		// The velocity here is still the impact speed, because DestroyOther yields before it makes
		// the ball kinematic. Speed above Constants.BLOCK_DESTRUCTION_FACTOR on either axis counts
		// as a breaking hit.
		if (Mathf.Abs (other.transform.rigidbody2D.velocity.x) > Constants.BLOCK_DESTRUCTION_FACTOR || Mathf.Abs (other.transform.rigidbody2D.velocity.y) > Constants.BLOCK_DESTRUCTION_FACTOR)
		{
				// Releases the parent body so it can fall and rotate once the block breaks.
				transform.parent.rigidbody2D.isKinematic = false;
				transform.parent.rigidbody2D.fixedAngle = false;
				isDead = true;
				transform.GetComponent<SpriteRenderer>().sprite = rockCrack;
				isDamaged  = true;
		
				hitCounter++;

				// Score, sound and break animation happen only on the first breaking hit.
				if (hitCounter == 1)
				{
						PlaySound();
						other.transform.GetComponent<BaseBallBase> ().AddScore (gameObject.tag);
						transform.GetComponent<Animator>().enabled = true;
						transform.GetComponent<Animator>().SetBool("isBroken", true);
						StartCoroutine(Destroyself());
				}
				}
		}

		void PlaySound()
		{
				// Skips the play while the shared crack sound is running, so rocks breaking
				// together do not restart it.
				if (PlayerPrefs.GetInt("Sound") == 1 && !AudioManager.instance.rock_crack.isPlaying)
				{
						AudioManager.instance.rock_crack.Play ();
				}

	}

	IEnumerator Destroyself()
	{
		yield return new WaitForSeconds(0.5f);
		transform.GetComponent<SpriteRenderer>().enabled = false;
		transform.GetComponent<BoxCollider2D>().enabled = false;
	}

	void DestroyBall(GameObject other)
	{
		StartCoroutine (DestroyOther (other));
		StartCoroutine (GenerateNextBall ());
	}

	/// <summary>
	/// A bouncing ball gets one second to keep moving, otherwise removal waits one frame; the ball
	/// may be gone by then, hence the check on other.
	/// </summary>
	IEnumerator DestroyOther(GameObject other)
	{
		if (other.transform.GetComponent <BaseBallBase>()  && other.transform.GetComponent <BaseBallBase> ().shouldBounce)
		{
			yield return new WaitForSeconds(1.0f);
		}
		yield return 0;

		if (other)
		{
			if (other.transform.CompareTag("Bullet"))
			{
				other.transform.GetComponent<Animator>().enabled = true;
				other.transform.GetComponent<Animator>().SetBool("isDead", true);
			}

			if (other.transform.CompareTag("Granade")) 
			{
				other.transform.GetComponent<Animator>().enabled = true;
				other.transform.GetComponent<Animator>().SetBool("isDead", true);
				other.transform.GetComponent<Granade>().OverLapCircle();
			}

			other.rigidbody2D.isKinematic = true;

			// Sweeps a circle of radius 1 upward from this rock and destroys every Rock it touches
			// after 1.2 seconds, along with the ball.
			RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position,1.0f,Vector2.up);
			
			foreach(RaycastHit2D h in hits)
			{
				if(h.transform.CompareTag("Rock"))
				{
					Destroy(h.transform.gameObject,1.2f);
				}
			}

			Destroy(other.gameObject,1.2f);
		}
		isDead = false;
	}

	/// <summary>
	/// After Constants.NEXT_BALL_WAIT_TIME this asks BaseBallGenerator to check the level, then
	/// removes this rock only if exactly one breaking hit was counted.
	/// </summary>
	IEnumerator GenerateNextBall()
	{
		yield return new WaitForSeconds (Constants.NEXT_BALL_WAIT_TIME);
		BaseBallGenerator.instance.CheckLevel ();
		if (hitCounter == 1)
		{
			Destroy(gameObject);
		}
	}
}
