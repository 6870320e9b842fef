/*
 * Shows a chapter panel as open or closed, and lights a star for each of its levels stored as
 * completed (2) under the chapter id plus the level number.
 */
using UnityEngine;

public class LevelStar : MonoBehaviour {
	private GameObject chapterStars;
	private GameObject[] stars;
	public int chapterId;
	public GameObject closeDoor;
	public GameObject startButton;
	private bool isFirstTime = true;

	void Start () {
		// Holds at most 15 stars, so the stars child may have no more than 15 children.
		stars = new GameObject[15];
		isFirstTime = false;
		
		chapterStars = transform.FindChild("stars").gameObject;
		for(int i  = 0; i< chapterStars.transform.childCount; i++) {
			stars[i] = chapterStars.transform.GetChild(i).gameObject;
		}
		SetLevelStar();
	}

	void OnEnable () {
		OpenChapterToPlay();
		// OnEnable runs before Start on first activation, so star setup waits for Start, which
		// builds the stars array. Later enables refresh the stars directly.
		if(!isFirstTime) {
			SetLevelStar();
		}
	}

	private void SetLevelStar() {
		for(int j =1; j<=chapterStars.transform.childCount; j++) {
			if(PlayerPrefs.GetInt(""+chapterId+j) == 2) {
				stars[j-1].SetActive(true);
			} else {
				stars[j-1].SetActive(false);
			}
		}
	}

	private void OpenChapterToPlay() {
		if(chapterId == 1) {
			PlayerPrefs.SetInt("Chpater"+chapterId, 1);
		}
		if(PlayerPrefs.GetInt("Chpater"+chapterId) == 1) {
			closeDoor.SetActive(false);
			startButton.SetActive(true);
			transform.GetComponent<SpriteRenderer>().enabled = true;
		} else {
			closeDoor.SetActive(true);
			startButton.SetActive(false);
			transform.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
