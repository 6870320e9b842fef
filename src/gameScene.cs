/*
 * On enable, re-enables its own Button component, hides every chapter background, shows the
 * running chapter score, then activates the background set for the chapter saved under
 * CurrentChapter. A saved value outside 1 to 6 leaves all backgrounds hidden.
 */
using UnityEngine;

public class gameScene : MonoBehaviour {

	public GameObject[] chapter1BG;
	public GameObject[] chapter2BG;
	public GameObject[] chapter3BG;
	public GameObject[] chapter4BG;
	public GameObject[] chapter5BG;
	public GameObject[] chapter6BG;
	// Use this for initialization
	void OnEnable () {
	
		// LevelFail and Levelcomplete disable this Button when they open, so it is turned back on
		// each time this scene is enabled.
		transform.GetComponent<Button>().enabled = true;
		// activating all bg to false
		DisableAllBG ();
		// ChapterSelectScene resets this amount to 0 when it opens.
		GameManager.instance.chapterScore.text = GameManager.instance.chapterScoreAmount.ToString ();

		//Enabling Backgrounds
		var curChapter = PlayerPrefs.GetInt ("CurrentChapter");
				// Chapters map one to one onto the six arrays, so chapter 3 activates chapter3BG.
				if (curChapter == 1) {
						foreach (GameObject obj in chapter1BG) {
								obj.SetActive (true);
						}
				} else if (curChapter == 2) {
						foreach (GameObject obj in chapter2BG) {
								obj.SetActive (true);
						}
				} else if (curChapter == 3) {
			foreach (GameObject obj in chapter3BG) {
								obj.SetActive (true);
						}
				} else if (curChapter == 4) {
			foreach (GameObject obj in chapter4BG) {
								obj.SetActive (true);
						}
				} else if (curChapter == 5) {
			foreach (GameObject obj in chapter5BG) {
								obj.SetActive (true);
						}
				} else if (curChapter == 6) {
			foreach (GameObject obj in chapter6BG) {
								obj.SetActive (true);
						}
				}
	}

	void DisableAllBG() {
		foreach (GameObject obj in chapter1BG) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in chapter2BG) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in chapter3BG) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in chapter4BG) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in chapter5BG) {
			obj.SetActive (false);
		}
		foreach (GameObject obj in chapter6BG) {
			obj.SetActive (false);
		}
	}
	void OnDisable() {

	}
}
