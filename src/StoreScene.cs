/*
 * Turns off the pause button's Button component while this object is active and turns it back on
 * when it is disabled.
 */
using UnityEngine;

public class StoreScene : MonoBehaviour {

	public GameObject pauseButton;

	// Use this for initialization
	void OnEnable () {
		pauseButton.GetComponent<Button>().enabled = false;
	}
	

	void OnDisable() {
		pauseButton.GetComponent<Button>().enabled = true;
	}
}
