/*
 * Drives screen navigation by toggling whole screen objects: most handlers play a click or exit
 * sound, hide every screen through DeActiveAll, then show one. Hiding also resets GameManager's
 * level state and the time scale, so each screen change starts from defaults. Pause sets the time
 * scale to zero and marks GameManager paused, and the store reads that flag to decide where its
 * exit returns. Finishing a chapter's last level unlocks the next one in PlayerPrefs and moves the
 * chapter select view.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public DugOut dugOut;
    public GameObject GameScene;
    public GameObject MenuScene;
    public GameObject PauseScene;
    public GameObject storeScene;
    public GameObject PlayBallScene;
    public GameObject LevelFailScene;
    public GameObject LevelSelectScene;
    public GameObject instructionScene;
    public GameObject LevelCompleteScene;
    public GameObject chapterSelctScene;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CheckBackButton();
        }

    }

    /// <summary>
    /// Escape backs out one step only from the menu, level select or game screen; on the menu it
    /// quits, and on any other screen it does nothing.
    /// </summary>
    void CheckBackButton()
    {
        if (MenuScene.activeSelf)
        {
            Application.Quit();
        }
        else if (LevelSelectScene.activeSelf)
        {
            DeActiveAll();
            MenuScene.SetActive(true);
        }
        else if (GameScene.activeSelf)
        {
            DeActiveAll();
            LevelSelectScene.SetActive(true);
        }
    }
    public void OnTutorialButtonClicked()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        instructionScene.SetActive(true);
    }

    public void OnTutorialExitButtonClicked()
    {
			PlayExitOrPausesound();
        DeActiveAll();
        // The tutorial returns to chapter select or to the store, chosen by GameManager.isChapter.
        if (GameManager.instance.isChapter)
        {
            chapterSelctScene.SetActive(true);
        }
        else
            storeScene.SetActive(true);
    }

    public void OnStoreButtonClicked()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        storeScene.SetActive(true);
    }

    /// <summary>
    /// Leaves isPause set, so the store's exit brings the player back to the pause screen.
    /// </summary>
    public void OnPauseStoreButtonClicked()
    {
			PlayButtonClickSound ();
        PauseScene.SetActive(false);
        storeScene.SetActive(true);
    }

    public void OnRestartButtonClicked()
    {
			PlayButtonClickSound ();
        // The last ball is hidden first because the reset only restores flags, counters and time
        // scale, not scene objects.
        if (GameManager.instance.lastBaseBall)
            GameManager.instance.lastBaseBall.SetActive(false);
        ResetGameManagerValues();
        DeActiveAll();
        GameScene.SetActive(true);
    }

    public void OnMenuStartButtonClicked()
    {
			PlayMenuStartButtonSound();
        DeActiveAll();
        PlayBallScene.SetActive(true);
    }

    void PlayMenuStartButtonSound()
    {
       		if (PlayerPrefs.GetInt("Sound") == 1)
			{
				AudioManager.instance.tap_to_start.Play ();
			}
    }

    public void OnStoreExitButtonClicked()
    {
			PlayExitOrPausesound();
        // From pause, only the store is closed and the dugout's ball text refreshed, without
        // hiding any other screen.
        if (GameManager.instance.isPause)
        {
            PauseScene.SetActive(true);
            storeScene.SetActive(false);
            dugOut.SetBallText();
        }
        else
        {
            DeActiveAll();
            PlayBallScene.SetActive(true);
        }
    }

    public void OnPlayBallStartButtonClicked()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        chapterSelctScene.SetActive(true);
    }

    public void OnChapterSelectStartButtonClicked()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        LevelSelectScene.SetActive(true);
    }

    public void OnLevelSelectBackButtonClicked()
    {
			PlayExitOrPausesound();
        DeActiveAll();
        chapterSelctScene.SetActive(true);
    }

    public void OnChapterSelectBackButtonClicked()
    {
			PlayExitOrPausesound();
        DeActiveAll();
        PlayBallScene.SetActive(true);
    }

    public void OnLevelButtonSelected()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        GameScene.SetActive(true);
    }

    public void OnRetryButtonClicked()
    {
			PlayButtonClickSound ();
        Time.timeScale = 1.0f;
        if (GameManager.instance.lastBaseBall)
            GameManager.instance.lastBaseBall.SetActive(false);
        DeActiveAll();
        ResetGameManagerValues();
        GameScene.SetActive(true);
    }

    public void OnExitButtonClicked()
    {
        PlayExitOrPausesound();
        Time.timeScale = 1.0f;
        DeActiveAll();
        LevelSelectScene.SetActive(true);
    }

    /// <summary>
    /// Shown over the current screens without DeActiveAll, so the game state is not reset.
    /// </summary>
    public void LoadLevelFailScene()
    {
        LevelFailScene.SetActive(true);
    }

    public void LoadLevelCompleteScene()
    {
        LevelCompleteScene.SetActive(true);
    }

    public void OnContinueButtonClicked()
    {
			PlayButtonClickSound ();
        DeActiveAll();
        // Chapter 6 has 10 levels and the others 15: in chapter 2, continuing from level 15 makes
        // 16, which is over 15 and changes chapter; in chapter 6 the switch comes after level 10.
        GameManager.instance.currentLevelId++;

        if (GameManager.instance.currentChapterId == 6 && GameManager.instance.currentLevelId > 10)
        {
            ChangeChapter();
             
        }
        else if(GameManager.instance.currentLevelId > 15)
        {
            ChangeChapter();
        }
        else
        {
            GameScene.SetActive(true);
        }

    }

    /// <summary>
    /// Unlocks the next chapter under the key "Chpater" plus its number, advances "CurrentChapter"
    /// within 1 to 6, and moves "ChapterPosition" 13 units left, kept between
    /// Constants.CHAPTER_SELECT_X_LIMIT and 0; from 0 it becomes -13.
    /// </summary>
    void ChangeChapter()
    {
        int tempChapter = GameManager.instance.currentChapterId + 1;
        PlayerPrefs.SetInt("Chpater" + tempChapter, 1);
        int tempCurrentChapter = PlayerPrefs.GetInt("CurrentChapter");
        tempCurrentChapter++;
        tempCurrentChapter = Mathf.Clamp(tempCurrentChapter, 1, 6);
        PlayerPrefs.SetInt("CurrentChapter", tempCurrentChapter);

        float chapterXpos = PlayerPrefs.GetFloat("ChapterPosition");
        chapterXpos -= 13.0f;
        chapterXpos = Mathf.Clamp(chapterXpos, Constants.CHAPTER_SELECT_X_LIMIT, 0.0f);
        PlayerPrefs.SetFloat("ChapterPosition", chapterXpos);
        AudioManager.instance.StopAll();
        chapterSelctScene.SetActive(true);
    }

    public void OnPauseButtonClicked()
    {
			PlayExitOrPausesound ();
        // A zero time scale freezes physics and timed waits until a resume or reset sets it back
        // to 1.
        Time.timeScale = 0;
        GameManager.instance.isPause = true;
        PauseScene.SetActive(true);
    }

    public void OnResumeButtonClicked()
    {
			PlayButtonClickSound ();
        Time.timeScale = 1.0f;
        GameManager.instance.isPause = false;
        PauseScene.SetActive(false);
    }

    /// <summary>
    /// Every screen hide ends in a full reset, so any handler that calls this also unpauses the
    /// game.
    /// </summary>
    void DeActiveAll()
    {
        GameScene.SetActive(false);
        MenuScene.SetActive(false);
        PauseScene.SetActive(false);
        storeScene.SetActive(false);
        PlayBallScene.SetActive(false);
        LevelFailScene.SetActive(false);
        instructionScene.SetActive(false);
        LevelSelectScene.SetActive(false);
        chapterSelctScene.SetActive(false);
        LevelCompleteScene.SetActive(false);
        ResetGameManagerValues();
    }

    /// <summary>
    /// Restores the defaults a fresh level expects; totalPins and totalBalls go back to 0.
    /// </summary>
    void ResetGameManagerValues()
    {
        Time.timeScale = 1.0f;
        GameManager.instance.camSize = 5.0f;
        GameManager.instance.panelCounter = -1;
        GameManager.instance.isPause = false;
        GameManager.instance.totalPins = 0;
        GameManager.instance.totalBalls = 0;
        GameManager.instance.isZoomIn = true;
        GameManager.instance.isgameOver = false;
        GameManager.instance.isgameOver = false;
        GameManager.instance.isHittoGlass = false;
        GameManager.instance.isDoubleclick = false;
        GameManager.instance.isBallGenerated = true;
        GameManager.instance.isAllowBallPlus = true;
        GameManager.instance.setBowlToPitch = false;
        GameManager.instance.stopCameraFollow = false;
    }

	/// <summary>
	/// Both sound helpers play only when the "Sound" preference is 1.
	/// </summary>
	void PlayButtonClickSound()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			AudioManager.instance.button_click.Play ();
		}
	}

	void PlayExitOrPausesound()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			AudioManager.instance.exit_pause_sound.Play ();
		}
	}
}
