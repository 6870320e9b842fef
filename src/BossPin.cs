/*
 * Runs a boss pin that takes several ball hits to kill, teleports among preset local positions,
 * walls itself in with block prefabs and revives one knocked-down pin. Its timers are Invoke
 * chains: DoTelePort reschedules itself through ChangePlace, and MoveToSafePlace cancels that
 * chain before restarting it with a narrowed index range. Hits come from collisions with objects
 * on the BaseBall layer. The boss reports its death to GameManager by zeroing totalPins. The side
 * flags inLeft and inRight, set from the sign of x, decide which wall is rebuilt.
 */
using UnityEngine;
using System.Collections;

public class BossPin : MonoBehaviour 
{
	public int hitCounter;
	public bool inLeft;
	public bool inRight;
	private int lastPlace;
	private int min,max;
	public Sprite pinLiveSprite;
	public GameObject leftBlocks;
	public GameObject rightBlocks;
	
	public GameObject[] levelPins;
	public Vector3[] teleportPostions;
	private int minHitCounter = 3;
	private int maxHitCounter = 6;
	private float teleportInterval = 21;
	private bool isBossDead = false;
	private bool isSummoned = false;
	private bool isMoveToSafePlace = false;

	private GameObject previousLeftBlock;
	private GameObject previousRightBlock;

	void Awake() 
	{
		// When extra balls are allowed, the boss counts as one more pin and grants 8 balls in boss
		// play or 2 otherwise. The total is then clamped to 0..56, so 52 balls plus 8 gives 56,
		// not 60.
		if(GameManager.instance.isAllowBallPlus)
		{
			GameManager.instance.totalPins++;
			
			if(GameManager.instance.isBossGamePlay)
			{
				GameManager.instance.totalBalls += 8;
			}
			else
			{
				GameManager.instance.totalBalls += 2;
			}
			GameManager.instance.totalBalls = Mathf.Clamp(GameManager.instance.totalBalls,0,56);
		}
	}

	void Start () 
	{
		
		// Integer Random.Range excludes its upper bound, so the boss needs 3, 4 or 5 hits.
		hitCounter = Random.Range(minHitCounter,maxHitCounter);

		previousLeftBlock 					= GameManager.instance.currentLevelClone.transform.FindChild("Left").gameObject;
		previousRightBlock 					= GameManager.instance.currentLevelClone.transform.FindChild("Right").gameObject;

		if(this.transform.position.x < 0)
		{
			inLeft = true;
		}
		else
		{
			inRight = true;
		}

		min									= 0;
		max 								= teleportPostions.Length;

		Invoke("DoTelePort",teleportInterval);
	}

	void Update()
	{
		if(!isBossDead)
		{
			CheckProtection();
			
			// The summon happens at most once, when exactly two pins remain.
			if(GameManager.instance.totalPins == 2 && !isSummoned)
			{
				SummonNewPin();
			}
		}
	}

	void OnCollisionEnter2D( Collision2D other)
	{
		string layername            = LayerMask.LayerToName(other.gameObject.layer);

		// isBossTouched lets each ball count for at most one hit, however often it collides.
		if(layername == "BaseBall" && !other.transform.GetComponent<BaseBallBase>().isBossTouched)
		{
			hitCounter--;

			other.transform.GetComponent<BaseBallBase>().isBossTouched 	= true;
			other.transform.GetComponent<BaseBallBase>().isAllowSwype	= false;

			other.transform.GetComponent<BaseBallBase>().AddScore("BossPin");
			GameManager.instance.isHittoGlass            = true;
			
			if(PlayerPrefs.GetInt("Sound")==1)
			{
				AudioManager.instance.boss_pin_damage.Play();
			}
			
			if(hitCounter == 0)
			{
				if(PlayerPrefs.GetInt("Sound")==1)
				{
					AudioManager.instance.boss_pin_death.Play();
				}

				GameManager.instance.totalPins = 0;
				isBossDead                   = true;
				GetComponent<Animator>().SetBool("isDead",true);
				StartCoroutine(DestroySelf());
			}

			// Every even count left after a hit starts a retreat one second later; from a start of
			// 5 this fires at 4 and 2. At 0 the boss is already dead, so the check is skipped.
			if(hitCounter %2 == 0  && !isMoveToSafePlace && !isBossDead)
			{
				isMoveToSafePlace = true;
				Invoke("MoveToSafePlace",1.0f);
			}
		}

	}

	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(1.0f);
		transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
		transform.GetComponent<BoxCollider2D>().enabled = false;
	}

	private void DoTelePort()
	{
		int random 									= Random.Range(min,max);

		// lastPlace starts at 0, so a first roll of 0 is also redrawn. A repeated index is retried
		// through a zero-delay Invoke instead of keeping the same position.
		if(random == lastPlace)
		{
			Invoke("DoTelePort",0.0f);
		}
		else
		{
			ChangePlace(random);	
		}
	}

	/** 
	 * @fn private void ChangePlace( int random  )
	 * @brief used to change position
	 */
	private void ChangePlace( int random  )
	{
		PlayTelePortSound();
		transform.localPosition = teleportPostions[random];
		lastPlace = random;
		
		if(teleportPostions[random].x < 0)
		{
			inLeft  	= true;
			inRight		= false;
		}
		else
		{
			inRight		= true;
			inLeft  	= false;
		}

		// Clearing the flag lets the next even hit count trigger another retreat.
		isMoveToSafePlace = false;
		Invoke("PlayMoveAnimation",0.5f);
		Invoke("DoTelePort",teleportInterval);

	}

	private void PlayTelePortSound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			AudioManager.instance.teleport.Play();
		}
	}

	private void PlayBrickSpawnSound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			AudioManager.instance.brick_spawn.Play();
		}
	}

	/** 
	 * @fn private void CheckProtection()
	 * @brief used to check if boss pin is protected by boundry walls
	 */
	private void CheckProtection()
	{
		Collider2D[] collider 					= Physics2D.OverlapCircleAll(transform.position,0.5f);

		foreach (  Collider2D col   in      collider)
		{
			if(!col.transform.CompareTag("Glass") 
			   			&& !col.transform.CompareTag("Rock")
			   			&& col.transform.CompareTag("Grass"))
			{
			}
		}
	}

	/** 
	 * @fn private void SummonNewPin()
	 * @brief used to respawn or summon new pin
	 */
	private void SummonNewPin()
	{
		foreach (GameObject p in GameManager.instance.levelPins) 
		{
			// The null test skips pins already destroyed. Only the first dead pin is revived, one
			// unit above its origin, and it is removed from levelPins.
			if(p && p.transform.GetComponent<Pin>().isDead)
			{
				p.transform.GetComponent<BoxCollider2D>().enabled = true;
				isSummoned = true;
				p.transform.GetComponent<Pin>().isDead = false;
				p.transform.GetComponent<SpriteRenderer>().sprite = pinLiveSprite;
				p.transform.GetComponent<SpriteRenderer>().renderer.enabled = true;
				Vector3 newPosition = p.transform.GetComponent<Pin>().originPosition;
				newPosition.y ++;
				p.transform.localPosition = newPosition;
				GameManager.instance.levelPins.Remove(p);
				transform.GetComponent<Animator>().SetBool("isSummoned",true);
				break;
			}
		}
	}

	private void PlayMoveAnimation()
	{
		transform.GetComponent<Animator>().SetBool("isMove",true);
	}

	/** 
	 * @fn private void MoveToSafePlace()
	 * @brief used to spawn protection blocks and teleport to the other side
	 */
	private void MoveToSafePlace()
	{
		// A boss on the right rebuilds the left wall and then teleports only to index 0 or 1. On
		// the left it rebuilds the right wall and uses indices from 2 up. The old block is
		// destroyed first, and the new one gets the same name so the scheme keeps working.
		if(inRight)
		{
			Destroy(previousLeftBlock);
			Vector3 newPosition = leftBlocks.transform.position;

			if(PlayerPrefs.GetInt("CurrentChapter")==1)
			{
				newPosition.y += 0.3562369f;
			}

			PlayBrickSpawnSound();
			GameObject go = (GameObject)Instantiate(leftBlocks,newPosition,Quaternion.identity);
			go.transform.name = "Left";
			go.transform.parent = this.transform.parent;
			previousLeftBlock = go;
			// Cancelling the pending 21-second teleport keeps a single DoTelePort chain alive.
			CancelInvoke("DoTelePort");
			min = 0;
			max = 2;
			Invoke("DoTelePort",0.0f);
		}

		if(inLeft)
		{
			Destroy(previousRightBlock);
			Vector3 newPosition = rightBlocks.transform.position;

			if(PlayerPrefs.GetInt("CurrentChapter")==1)
			{
				newPosition.y += 0.3562369f;
			}

			PlayBrickSpawnSound();
			GameObject go = (GameObject)Instantiate(rightBlocks,newPosition,Quaternion.identity);
			go.transform.name = "Right";
			go.transform.parent = this.transform.parent;
			previousRightBlock = go;
			CancelInvoke("DoTelePort");
			min = 2;
			max = teleportPostions.Length;
			Invoke("DoTelePort",0.0f);
		}
	}

	public void SetSummon()
	{
		// Clears the isSummoned bool that SummonNewPin sets.
		transform.GetComponent<Animator>().SetBool("isSummoned",false);
	}
	
	public void SetMove()
	{
		transform.GetComponent<Animator>().SetBool("isMove",false);
	}
}
