/*
 * On enable, starts the menu music if sound is on and it isn't already playing, then fills the
 * text meshes with the saved chapter high scores and clears the running chapter score.
 */
using UnityEngine;

public class ChapterSelectScene : MonoBehaviour {

	public tk2dTextMesh[] highScoreTexts;
	// Use this for initialization
	void OnEnable () {
		PlaySound ();
		SetScore ();
	}

	void  SetScore() {
		SetHighScore ();
	}

	void SetHighScore()
	{
		for (int i=1; i <= highScoreTexts.Length; i++) {
			// Text i-1 shows key ChapterHighScore plus i, so text 0 shows ChapterHighScore1; an
			// unset key reads as 0.
			highScoreTexts[i-1].text = "" + PlayerPrefs.GetFloat("ChapterHighScore"+i);
				
		}
		GameManager.instance.chapterScoreAmount = 0;
	}

	void PlaySound()
	{
		
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			if( ! AudioManager.instance.menubgSound.isPlaying)
			{
				AudioManager.instance.StopAll();
				AudioManager.instance.menubgSound.Play();
			}
		}
	}
}
