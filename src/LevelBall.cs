/*
 * Shows one level button on the chapter map with a locked, unlocked or completed sprite. The
 * status is read from PlayerPrefs under the chapter id plus the object's name, and a click selects
 * that level. Clicks are ignored for the first second after enabling and on locked levels.
 */
using UnityEngine;
using System.Collections;

public class LevelBall : MonoBehaviour {
	private bool allowPress;
	public UI2DSprite ballSprite;
	public Sprite levelLockedSprite;
	public Sprite levelUnlockedSprite;
	public Sprite levelCompletedSprite;
	private int currentLevelStatus;
	private static bool isFirstLoad = true;

	void OnEnable () {
		if(isFirstLoad) {
			UnlockFirstLevel(); 
		}
		SetBallSprite();
		StartCoroutine("SetAllowPress");
	}

	private void UnlockFirstLevel() {
		isFirstLoad = false;
		for(int i  = 1; i<= 6; i++) {
			// String concatenation gives the keys "11" through "61", so level 1 of chapters 1 to 6
			// is unlocked (1) unless already completed (2). The static flag makes this run once
			// per session.
			if(PlayerPrefs.GetInt(""+i+1) !=2 ) {
				PlayerPrefs.SetInt(""+i+1,1);
			}
		}
	}

	private void SetBallSprite() {
		currentLevelStatus = PlayerPrefs.GetInt(""+GameManager.instance.currentChapterId+transform.name);
		if(currentLevelStatus == 0) {
			ballSprite.sprite2D = levelLockedSprite;
		}
		if(currentLevelStatus == 1) {
			ballSprite.sprite2D = levelUnlockedSprite;
			transform.GetComponent<BoxCollider>().enabled = true;
		}
		if(currentLevelStatus == 2) {
			ballSprite.sprite2D = levelCompletedSprite;
			transform.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public void OnClick11() {
		if(allowPress && (currentLevelStatus != 0)) {
			int tempLevelId = int.Parse(transform.name);
			if (tempLevelId == 15) {
				GameManager.instance.isBossGamePlay = true;
			} else {
				GameManager.instance.isBossGamePlay = false;
			}
			GameManager.instance.currentLevelId = tempLevelId;
			UIManager.instance.OnLevelButtonSelected();
		}
	}

	IEnumerator SetAllowPress() {
		yield return new WaitForSeconds(1);
		allowPress = true;
	}

	void OnDisable() {
		allowPress = false;
	}
}
