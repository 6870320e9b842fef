/*
 * On enable, activates only the grid for the detected device, shows the stand sprite for the
 * current chapter, resets the scroll view, starts menu music if needed, and shows only the
 * background whose index matches the saved CurrentChapter. DetectTouch turns a click on a collider
 * tagged LevelButton into the current level id and tells the UI manager.
 */
using UnityEngine;

public class LevelSelectScene : MonoBehaviour {

	public GameObject[] chapterBG;
	public UIScrollView _scrollView;
	public UI2DSprite standSprite;
	public Sprite[] levelSprites;

	public GameObject ipadGrid;
	public GameObject iphoneGrid;
	// Use this for initialization
	void OnEnable () {
		// Both grids start inactive; if the device is neither iPhone nor iPad, SetGrid leaves both
		// off.
		ipadGrid.SetActive (false);
		iphoneGrid.SetActive (false);
		SetGrid ();
		// Chapter ids are one-based, so chapter 1 uses levelSprites[0].
		standSprite.sprite2D = levelSprites [GameManager.instance.currentChapterId - 1];
		_scrollView.ResetPosition ();	

		//Calling music
		PlaySound ();


		int chapterIndex = PlayerPrefs.GetInt ("CurrentChapter");
		// The saved chapter is one-based; a missing key gives 0, index -1, and every background is
		// hidden.
		chapterIndex -= 1;
		for (int i = 0; i < chapterBG.Length; i++) {
			if (i == chapterIndex) {
				chapterBG [i].SetActive (true);
			}
			else
			{
				chapterBG[i].SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	void DetectTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		
		if( Physics.Raycast(ray,out hit))
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(hit.transform.CompareTag("LevelButton"))
				{
					// The button's object name must be a plain integer, for example "12" sets
					// level 12; int.Parse throws otherwise.
					int buttonValue= int.Parse(hit.transform.name);

					GameManager.instance.currentLevelId = buttonValue;
					
					UIManager.instance.OnLevelButtonSelected();
				}
			}
		}

	
	}

	void PlaySound() {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
				if (!AudioManager.instance.menubgSound.isPlaying) {
						AudioManager.instance.StopAll ();
						AudioManager.instance.menubgSound.Play ();
				}
		}
	}

	void SetGrid() {
		if (GameManager.instance.isIphone) {
			iphoneGrid.SetActive(true);
				} else if (GameManager.instance.isIpad) {
			ipadGrid.SetActive(true);
				}
	}
}
