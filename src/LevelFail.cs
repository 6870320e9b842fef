/*
 * On enable, disables the Button component on the game scene object and, if sound is on, stops all
 * audio and plays the level-fail sound.
 */
using UnityEngine;

public class LevelFail : MonoBehaviour {

	public GameObject gameScene;
	// Use this for initialization
	void OnEnable () {

		gameScene.GetComponent<Button>().enabled = false;

		PlaySound ();
	}


	void PlaySound() {
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioManager.instance.StopAll();
			AudioManager.instance.levelFailSound.Play();
		}
	}
}
