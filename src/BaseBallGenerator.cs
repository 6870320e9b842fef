using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one level's shots: moves the next ball from the bottom panel to the cannon, fires it,
/// swaps in power-up balls and decides win or fail with stars.
/// </summary>
public class BaseBallGenerator : MonoBehaviour {
	
	public static BaseBallGenerator instance;	/**< static instance to access public variable from outside  */
	private int ballCounter;
	private GameObject panel;			/**< glass panel object  */
	public GameObject blackHolePanel;	/**< blackhole panel object */
	public GameObject blackHoleBall;	/**< blackhole object */
	public GameObject lightBallPanel;	/**< lightball panel object */
	public GameObject lightBall;		/**< lightball object  */
	public GameObject earthquakePanel;	/**< earthquake panel object  */
	public GameObject earthquakeBall;	/**< earthquake ball object  */
	public Transform canon;				/**< canon object */
	private Canon canonObj; 
	public Transform baseBallPosition;	/**< bowling ball start position */
	public Transform ReadyPosition;		/**< bowling ball intermediate position */
	public tk2dTextMesh ballsLeftText;	/**< ball left text */
	public tk2dTextMesh ballsLeftLabel;	/**< ball left label  */
	public GameObject[] baseBalls;		/**< list of all bowling balls  */

	public List<Transform> panelObjects; /**< list of panel object */

	void Awake()
	{
		panelObjects 					= new List<Transform>();
	}

	void Start () 
	{
		canonObj						= canon.GetComponent<Canon>();
	}

	
	/** 
	 * @fn void OnEnable()
	 * @brief called when gamePlay scene object is enabled
	 */
	void OnEnable()
	{
		// Reset before LoadLevel so the level total is counted fresh; CalculateStar divides by it,
		// so a level that adds no balls would divide by zero.
		GameManager.instance.levelTotalBalls = 0;

		PlaySound();
		ballCounter							= 0;
		// The static instance is set on every enable, so the most recently enabled generator is
		// the one others reach.
		instance							= this;

		LevelManager.instance.LoadLevel();

		// Starts at -1 because SetBowlToPitch increments before indexing, so the first panel used
		// is index 0.
		GameManager.instance.panelCounter 	= -1;

		GameManager.instance.isPanelObjectMoving = false;
		GameManager.instance.setBowlToPitch = true;

		ballsLeftLabel.transform.gameObject.SetActive(true);
		ballsLeftText.gameObject.SetActive(true);
		ballsLeftText.text					= GameManager.instance.totalBalls.ToString();

		// Ball prefabs and panel objects come from the loaded level clone, so this must run after
		// LoadLevel.
		baseBalls							= GameManager.instance.currentLevelClone.GetComponent<Level>().balls;

		panelObjects						= GameManager.instance.currentLevelClone.GetComponent<Level>().levelPanelObjects;
		GameManager.instance.setBowlToPitch = true;
		
	}




	/** 
	 * @fn void Update()
	 * @brief called every frame
	 */
	void Update () 
	{
		// A release of the mouse fires only while the game is running, balls remain and the dugout
		// was not clicked.
		if(Input.GetMouseButtonUp(0))
		{
			if(!GameManager.instance.isgameOver 
			   && GameManager.instance.totalBalls>0
			   && !GameManager.instance.isDugoutClicked)
			{
				CallGenerateBall();
			}
		}

		if(GameManager.instance.setBowlToPitch)
		{
			SetBowlToPitch();
		}
		
	}

	void OnDisable()
	{
		// Clearing here lets the next OnEnable start from empty lists before the level is
		// unloaded.
		panelObjects.Clear();
		GameManager.instance.levelPins.Clear();
		LevelManager.instance.UnLoadLevel();
	}

	/** 
	 * @fn private void PlaySound()
	 * @brief used to play background sound 
	 */
	private void PlaySound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			AudioManager.instance.StopAll();
			
			if(GameManager.instance.isBossGamePlay)
			{
				AudioManager.instance.bossGamebgSound.Play();
			}
			else
			{
				AudioManager.instance.gamebgSound.Play();
			}
		}
	}

	/** 
	 * @fn private void CallGenerateBall()
	 * @brief used to start the canon fire animation
	 */
	void CallGenerateBall()
	{
		// isBallGenerated blocks a second fire until SetValue clears it 1.25 seconds after the
		// next reload.
		if(!GameManager.instance.isBallGenerated && !GameManager.instance.isgameOver)
		{
			GameManager.instance.isBallGenerated 	= true;
			Camera.main.transform.position			= GameManager.instance.cameraPosition;
			
			GameManager.instance.stopCameraFollow 	= false;
			GameManager.instance.isZoomIn			= true;
			GameManager.instance.isDoubleclick		= false;
			canon.transform.GetComponent<Animator>().SetBool("isFire",true);
		}
	}

	/** 
	 * @fn public void CheckLevel()
	 * @brief used to check level state win or fail
	 */
	public void CheckLevel()
	{
		GameManager.instance.isHittoGlass = false;
		// Any pins left with no balls is a fail; no pins left is a win whatever the ball count.
		if(GameManager.instance.totalPins<=0 && GameManager.instance.totalBalls != 0)
		{
			SetLevelCompleteScene(); 
		}
		else if(GameManager.instance.totalPins > 0 && GameManager.instance.totalBalls == 0)
		{
			SetLevelFailScene();
		}
		else if(GameManager.instance.totalPins <= 0 && GameManager.instance.totalBalls == 0)
		{
			SetLevelCompleteScene();
		}
	}

	/** 
	 * @fn private void SetLevelCompleteScene()
	 * @brief used to play win scene
	 */
	void SetLevelCompleteScene()
	{	
		// Each unused ball adds 10000, e.g. 2 balls left on a chapter score of 3000 gives a target
		// of 23000.
		float totalScoreAmont 				= GameManager.instance.chapterScoreAmount + GameManager.instance.totalBalls * Constants.REMAINING_BALL_POINT;
		
		canon.GetComponent<Animator>().SetBool("isDead",true);
		GameManager.instance.isgameOver 	= true;
		StartCoroutine(AddScore(totalScoreAmont));

		CalculateStar();

	}

	/** 
	 * @fn private void AddScore( float totalAmt )
	 * @brief used to add score in level complete scene
	 */
	IEnumerator AddScore( float totalAmt )
	{
		// Counts up 500 every 0.05 seconds until the target is reached, so 20000 points takes
		// about 40 steps, or 2 seconds.
		yield return new WaitForSeconds(0.05f);

		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			if(AudioManager.instance.score_tally.isPlaying)
			{
				AudioManager.instance.score_tally.Stop();
			}
			
			AudioManager.instance.score_tally.Play();
		}
		GameManager.instance.chapterScoreAmount += 500;
		GameManager.instance.chapterScore.text = GameManager.instance.chapterScoreAmount.ToString();

		// The count may pass the target by up to 499, because the check comes after the step.
		if( GameManager.instance.chapterScoreAmount >= totalAmt)
		{
			Invoke("SetGameOverScene",2.0f);
		}
		else
			StartCoroutine(AddScore(totalAmt));
	}

	/** 
	 * @fn private void SetGameOverScene()
	 * @brief used to load level complete scene
	 */
	void SetGameOverScene()
	{
		UIManager.instance.LoadLevelCompleteScene();
	}

	/** 
	 * @fn void private SetLevelFailScene()
	 * @brief used to load lose scene
	 */	
	void SetLevelFailScene()
	{
		GameManager.instance.isgameOver = true;
		ballsLeftLabel.transform.gameObject.SetActive(false);
		ballsLeftText.gameObject.SetActive(false);
		UIManager.instance.LoadLevelFailScene();
	}

	/** 
	 * @fn public void GenerateBaseBall()
	 * @brief used to generate bowling ball 
	 */
	public void GenerateBaseBall()
	{
		HidePitchBowl();
		
		// ballCounter indexes baseBalls in firing order and must stay in step with panelCounter;
		// firing more balls than the array holds throws.
		GameObject baseBallClone					= (GameObject)Instantiate(baseBalls[ballCounter],baseBallPosition.position,canon.transform.rotation);

		ballCounter++;

		GameManager.instance.totalBalls--;
		ballsLeftText.text							= GameManager.instance.totalBalls.ToString();

		GameManager.instance.lastBaseBall			= baseBallClone;
		
		canon.transform.GetComponent<Animator>().SetBool("isFire",false);
		
		// Chapter 6 is the night chapter: each shot turns the lamp on, and a later reload may turn
		// it off again.
		if(GameManager.instance.currentChapterId == 6)
		{
			PlayLightOnSound();
			StartLamp(baseBallClone);
		}
		
		canonObj.isBallFired						= true;
		
		PlayLaunchSound(baseBallClone.tag);
	}

	/** 
	 * @fn private void StartLamp( GameObject baseBallClone)
	 * @brief used to switch on the lamp effect
	 */
	private void StartLamp( GameObject baseBallClone)
	{
		// A light ball keeps the lamp state for 20 seconds, and further shots in that time leave
		// the scene unchanged.
		if(!GameManager.instance.isLighOn)
		{
			GameManager.instance.lampScreen.SetActive(true);
			GameManager.instance.darkNight.SetActive(false);
			GameManager.instance.pitcher.GetComponent<SpriteRenderer>().sortingOrder = 11;
			
			if(baseBallClone.transform.CompareTag("LightBall"))
			{
				GameManager.instance.lampScreen.SetActive(false);
				GameManager.instance.isLighOn = true;
				StartCoroutine(SwitchOffLightBallEffect());

			}
		}
	}

	IEnumerator SwitchOffLightBallEffect()
	{
		yield return new WaitForSeconds(20);
		GameManager.instance.isLighOn = false;
	}

	/** 
	 * @fn private void PlayLaunchSound( string tag )
	 * @brief used to play fire sound for bowling ball respective to it object type
	 */
	private void PlayLaunchSound( string tag )
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			if(tag == "BlackHole")
			{
				AudioManager.instance.blackhole_launch.Play();
			}
			else if(tag == "EarthQuake")
			{
				AudioManager.instance.earthquake_launch.Play();
			}
			else if(tag == "LightBall")
			{
				AudioManager.instance.lightball_launch.Play();
			}
			else if(tag == "GlowBall")
			{
				AudioManager.instance.glowball_launch.Play();
			}
			else
			{
				AudioManager.instance.canon_fire.Play();
			}
		}
	}
	/** 
	 * @fn private void PlayLightOnSound()
	 * @brief used to lamp effect sound
	 */
	private void PlayLightOnSound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			AudioManager.instance.street_light_on.Play();
		}
	}


	/** 
	 * @fn public void HidePitchBowl()
	 * @brief used to delete bottom panel object
	 */
	public void HidePitchBowl()
	{
		// Removes the panel object that was moved to the ready position, as the real ball is
		// spawned in its place.
		Destroy(panelObjects[GameManager.instance.panelCounter].gameObject);
	}


	/** 
	 * @fn public void SetBowlToPitch()
	 * @brief used to move down the bottom panel object
	 */
	public void SetBowlToPitch()
	{
		// Reloads only while balls and pins remain; setBowlToPitch is cleared at once so Update
		// reloads once per request.
		if(GameManager.instance.totalBalls >0 && GameManager.instance.totalPins>0)
		{
			if(PlayerPrefs.GetInt("Sound") == 1)
			{
				AudioManager.instance.canon_reload.Play();
			}
			
			GameManager.instance.isPanelObjectMoving 					= true;
			GameManager.instance.setBowlToPitch 						= false;
			GameManager.instance.panelCounter++;
			
			GameObject go                                               = panelObjects[GameManager.instance.panelCounter].gameObject;
			go.GetComponent<NormalBallAnimation>().targetPosition       = ReadyPosition.position;
			go.GetComponent<NormalBallAnimation>().moveBall             = true;
			// Made kinematic so physics does not fight NormalBallAnimation while the panel ball
			// slides to ReadyPosition.
			go.rigidbody2D.isKinematic                                  = true;
			go.transform.GetComponent<Animator>().SetBool("isIdle",true);
			
			panelObjects[GameManager.instance.panelCounter].GetComponent<Animator>().enabled = false;
			
			canon.transform.eulerAngles									= Vector3.zero;
			
			canonObj.isBallFired										= false;

			// Ropes left by the previous shot are removed on every reload.
			FindObjectOfType<RopeSystem>().DeleteRopes();
			StartCoroutine(SetValue());
			
			if(GameManager.instance.currentChapterId == 6)
			{
				ChangeLayer();
			}
		}
	}
	
	private IEnumerator SetValue()
	{
		yield return new WaitForSeconds(1.25f);
		GameManager.instance.isBallGenerated						= false;
		GameManager.instance.isPanelObjectMoving					= false;
	}
	
	/** 
	 * @fn public void AddEarthQuakeBall()
	 * @brief used to enable eqrthquake power up
	 */
	public void AddEarthQuakeBall()
	{
		// The three Add*Ball methods swap the waiting panel ball and the next ball prefab for a
		// power-up one and must keep both panel lists and baseBalls aligned by index.
		PlaySwitchSound();

		Level currentLevel                      = GameManager.instance.currentLevelClone.GetComponent<Level>();
		int i                                   = GameManager.instance.panelCounter;

		// If the current slot's panel has already been destroyed by firing, the power-up takes the
		// following slot instead.
		if(currentLevel.levelPanelObjects[i] == null)
		{
			i++;
		}
		
		Vector3 position                        = currentLevel.levelPanelObjects[i].localPosition;

		Destroy(currentLevel.levelPanelObjects[i].gameObject);		
		if(GameManager.instance.currentChapterId==1 || GameManager.instance.currentChapterId==6)
		{
			// Chapters 1 and 6 raise the replacement panel by 0.25 so it sits like the original.
			position.y                         += 0.25f;
		}
		
		GameObject go                           = (GameObject)Instantiate(earthquakePanel,position, Quaternion.identity);
		go.transform.parent                     = GameManager.instance.currentLevelClone.transform.FindChild("PanelObjects");
		
		currentLevel.levelPanelObjects.RemoveAt(i);
		currentLevel.levelPanelObjects.Insert(i,earthquakePanel.transform);
		
		panelObjects.RemoveAt(i);
		panelObjects.Insert(i,go.transform);
		
		
		
		// ballCounter already points at the next shot, so this replaces the ball the cannon fires
		// next.
		baseBalls[ballCounter]                 = earthquakeBall;
	}

	/** 
	 * @fn public void AddBlackHoleBall()
	 * @brief used to enable blackhole power up
	 */
	public void AddBlackHoleBall()
	{
		PlaySwitchSound();

		Level currentLevel                      = GameManager.instance.currentLevelClone.GetComponent<Level>();
		int i                                   = GameManager.instance.panelCounter;

		if(currentLevel.levelPanelObjects[i] == null)
		{
			i++;
		}
		
		Vector3 position                        = currentLevel.levelPanelObjects[i].localPosition;

		Destroy(currentLevel.levelPanelObjects[i].gameObject);		
		if(GameManager.instance.currentChapterId==1 || GameManager.instance.currentChapterId==6)
		{
			position.y                         += 0.25f;
		}
		
		GameObject go                           = (GameObject)Instantiate(blackHolePanel,position, Quaternion.identity);
		go.transform.parent                     = GameManager.instance.currentLevelClone.transform.FindChild("PanelObjects");
		
		currentLevel.levelPanelObjects.RemoveAt(i);
		currentLevel.levelPanelObjects.Insert(i,blackHolePanel.transform);
		
		panelObjects.RemoveAt(i);
		panelObjects.Insert(i,go.transform);
		
		
		
		baseBalls[ballCounter]                 = blackHoleBall;
	}
	
	/** 
	 * @fn public void AddLightBall()
	 * @brief used to enable lightball
	 */
	public void AddLightBall()
	{
		PlaySwitchSound();

		Level currentLevel                      = GameManager.instance.currentLevelClone.GetComponent<Level>();
		int i                                   = GameManager.instance.panelCounter;

		if(currentLevel.levelPanelObjects[i] == null)
		{
			i++;
		}
		
		Vector3 position                        = currentLevel.levelPanelObjects[i].localPosition;

		Destroy(currentLevel.levelPanelObjects[i].gameObject);		
		if(GameManager.instance.currentChapterId==1 || GameManager.instance.currentChapterId==6)
		{
			position.y                         += 0.25f;
		}
		
		GameObject go                           = (GameObject)Instantiate(lightBallPanel,position, Quaternion.identity);
		go.transform.parent                     = GameManager.instance.currentLevelClone.transform.FindChild("PanelObjects");
		
		currentLevel.levelPanelObjects.RemoveAt(i);
		currentLevel.levelPanelObjects.Insert(i,lightBallPanel.transform);
		
		panelObjects.RemoveAt(i);
		panelObjects.Insert(i,go.transform);
		
		
		
		baseBalls[ballCounter]                 = lightBall;
	}
	
	/** 
	 * @fn private void ChangeLayer()
	 * @brief used to switch off the lamp effect
	 */
	private void ChangeLayer()
	{
		if(!GameManager.instance.isLighOn)
		{
			PlayLightOffSound();
			GameManager.instance.lampScreen.SetActive(false);
			GameManager.instance.darkNight.SetActive(true);
			GameManager.instance.pitcher.GetComponent<SpriteRenderer>().sortingOrder = 5;
		}
	}
	
	/** 
	 * @fn private void PlayLightOffSound()
	 * @brief used to play switch off lampy post sound
	 */
	private void PlayLightOffSound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			AudioManager.instance.street_light_off.Play();
		}
	}

	/** 
	 * @fn private void PlaySwitchSound()
	 * @brief used to play switch sound
	 */
	private void PlaySwitchSound()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			AudioManager.instance.switchSound.Play();
		}
	}

	/** 
	 * @fn private void CalculateStar()
	 * @brief used to calculate number of start 
	 */
	private void CalculateStar()
	{
		// Integer division happens before the float conversion, e.g. 5 of 8 balls left gives 62
		// and three stars.
		float percentage = (GameManager.instance.totalBalls * 100)/GameManager.instance.levelTotalBalls;

		if(percentage > 60)
		{
			GameManager.instance.levelStar = 3;
		}
		else if(percentage > 30)
		{
			GameManager.instance.levelStar = 2;
		}
		else if(percentage >  10)
		{
			GameManager.instance.levelStar = 1;
		}
		else
		{
			GameManager.instance.levelStar = 0;
		}
	}

}
