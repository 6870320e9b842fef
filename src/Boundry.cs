/*
 * Stops balls that reach a boundary. The first collision from a live object on the BaseBall layer
 * marks it dead, halves its velocity, blocks swiping and schedules its removal. After
 * Constants.NEXT_BALL_WAIT_TIME it asks BaseBallGenerator.CheckLevel for a win or loss. Triggers
 * from NormalBall or Glass objects turn their colliders solid.
 */
using UnityEngine;
using System.Collections;

public class Boundry : MonoBehaviour {

	void OnCollisionEnter2D( Collision2D other)
	{
		string layername = LayerMask.LayerToName(other.gameObject.layer);
		
		// The isDead guard keeps a ball that touches the boundary again from being killed twice
		// and from queuing a second level check.
		if(layername == "BaseBall" && !other.transform.GetComponent<BaseBallBase>().isDead)
		{
			KillBall(other.gameObject);
		}
	}

	void OnTriggerEnter2D( Collider2D other)
	{
		if(other.transform.CompareTag("NormalBall"))
		{
			other.transform.GetComponent<CircleCollider2D>().isTrigger = false;
		}
		else if(other.transform.CompareTag("Glass"))
		{
			other.transform.GetComponent<BoxCollider2D>().isTrigger = false;
		}
	}

	private void KillBall( GameObject other )
	{
		if(other.transform.CompareTag("NormalBall"))
		{
			other.transform.GetComponent<NormalBall>().SetDeadSprite();
		}

		if(other.transform.CompareTag("FireBall")
		   || other.transform.CompareTag("WaterBall")
		   || other.transform.CompareTag("Poison")
		   || other.transform.CompareTag("EarthQuake")
		   )
		{
			other.transform.GetComponent<Animator>().SetBool("isDead",true);
		}
		
		other.transform.GetComponent<BaseBallBase>().isAllowSwype 	= false;
		
		Vector3 velocity                        = other.transform.rigidbody2D.velocity;
		// For example, a velocity of (4, -6) becomes (2, -3).
		velocity.x                             /= 2.0f;
		velocity.y                             /= 2.0f;
		other.transform.rigidbody2D.velocity    = velocity;
		
		other.transform.GetComponent<BaseBallBase>().isDead = true;

		StartCoroutine(DestroyOther(other.gameObject));

		StartCoroutine(GenerateNextBall());
	}

	/** 
	 * @fn private IEnumerator DestroyOther(GameObject other)
	 * @brief used to kill and destroy the ball that hit the boundry
	 */
	private IEnumerator DestroyOther(GameObject other)
	{
		
		// Bouncing balls get one extra second before dying. Every ball then waits a frame, and the
		// object test skips one destroyed in the meantime.
		if(other.transform.GetComponent<BaseBallBase>() && other.transform.GetComponent<BaseBallBase>().shouldBounce)
		{
			yield return new WaitForSeconds(1.0f);
		}

		yield return 0;

		if(other)
		{
			if(other.transform.GetComponent<Animator>())
			{
				other.transform.GetComponent<Animator>().enabled = true;
				other.transform.GetComponent<Animator>().SetBool("isDead",true);
			}

			if(other.transform.CompareTag("Granade"))
			{
				other.transform.GetComponent<Granade>().OverLapCircle();
			}
			other.rigidbody2D.isKinematic = true;
			// The 1.2-second delay lets the isDead animation play before removal.
			Destroy(other.gameObject,1.2f);

			AudioManager.instance.PlayBallDamageSound(other.tag);
		}
	}

	private IEnumerator GenerateNextBall()
	{
		yield return new WaitForSeconds(Constants.NEXT_BALL_WAIT_TIME);
		BaseBallGenerator.instance.CheckLevel();
	}
}
