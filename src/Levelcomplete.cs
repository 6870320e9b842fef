/*
 * On enable, clears the level ball count, saves a new chapter high score if it is beaten, disables
 * the game scene button, plays the completion sound and begins revealing stars. It marks the
 * current level as state 2 in PlayerPrefs and unlocks the next one with state 1 unless it already
 * holds 2. OnDisable restores star scale and hides the stars for the next showing.
 */
using UnityEngine;

public class Levelcomplete : MonoBehaviour {

	public GameObject[] stars;
	public GameObject gameScene;
	private int starCounter;
	private float speed = 20f;
	/// <summary>
	/// Target scale for the star tween; originScale is the size OnDisable puts back.
	/// </summary>
	private Vector3 starScale = new Vector3( 0.7f, 0.7f, 0); 

	private Vector3 originScale = new Vector3( 4f, 4f, 0); 

	void OnEnable () {
		GameManager.instance.levelTotalBalls = 0;
		SetHighScore ();
		gameScene.GetComponent<Button>().enabled = false;
		System.GC.Collect ();
		starCounter = 0;

		//Calling music
		PlaySound ();
		Invoke ("ScaleStar", 0.2f);

		// The key is the chapter id and level id joined as text, for example chapter 2, level 5
		// gives "25".
		PlayerPrefs.SetInt (string.Empty + (GameManager.instance.currentChapterId) + GameManager.instance.currentLevelId, 2);
		
		int tempLevelId = GameManager.instance.currentLevelId + 1;
		// This check keeps a level already at 2 from being lowered to 1.
		if(PlayerPrefs.GetInt (string.Empty + (GameManager.instance.currentChapterId) + tempLevelId) != 2)
		{
		PlayerPrefs.SetInt (string.Empty + (GameManager.instance.currentChapterId) + tempLevelId, 1);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}

	void SetHighScore () {
		float previousHighScore = PlayerPrefs.GetFloat ("ChapterHighScore" + GameManager.instance.currentChapterId);
		if (GameManager.instance.chapterScoreAmount > previousHighScore) {
			PlayerPrefs.SetFloat ("ChapterHighScore" + GameManager.instance.currentChapterId ,GameManager.instance.chapterScoreAmount);
				}
	}

	void PlaySound() {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioManager.instance.StopAll();
			AudioManager.instance.levelCompleteSound.Play();
		}
	}

	void ScaleStar() {
		stars [starCounter].SetActive (true);
		PlayStarSound ();
		// The tween lasts frame time times 20, about 0.33 s at 60 fps.
		iTween.ScaleTo (stars [starCounter], starScale, Time.deltaTime * speed);
		starCounter++;
		// Each call reveals one star and reschedules itself every 0.5 s until levelStar stars are
		// shown; with levelStar at 0 the first star still appears.
		if (starCounter < GameManager.instance.levelStar) {
						Invoke ("ScaleStar", .5f);
				} else {
						CancelInvoke("ScaleStar");
				}
	}

	void OnDisable() {
		for (int i=0; i< stars.Length; i++) {
						stars [i].transform.localScale = originScale;
			stars[i].SetActive(false);
				}
	}

	void PlayStarSound() {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
						// Stopping first restarts the clip for each star even if the previous one
						// is still playing.
						AudioManager.instance.star_ranking.Stop();
			AudioManager.instance.star_ranking.Play();
				}
	}
}
