/*
 * On enable, if sound is on and the menu music isn't already playing, stops all audio and starts
 * the menu music.
 */
using UnityEngine;

public class PlayBallScene : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			if( ! AudioManager.instance.menubgSound.isPlaying)
			{
				AudioManager.instance.StopAll();
				AudioManager.instance.menubgSound.Play();
			}
		}
	}
}
