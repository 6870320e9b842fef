/*
 * Spends one stored special ball when its tray icon is tapped. The count under ballName drops by
 * one in PlayerPrefs, the matching ball is added through BaseBallGenerator, and the tray's numbers
 * are refreshed. Nothing happens while the count is zero or a panel object is moving.
 */
using UnityEngine;

public class DugOutBall : MonoBehaviour {
	public string ballName;
	public DugOut dugOut;

	void OnMouseDown() {
		if(!GameManager.instance.isPanelObjectMoving) {
			SetBallToPanel();
		}
	}

	private void SetBallToPanel(){
		int count = PlayerPrefs.GetInt(ballName);
		if(count > 0) {
			PlaySound();
			count--;
			PlayerPrefs.SetInt(ballName, count);
			if(ballName == Constants.PREF_EARTHQUAKE_BALL) {
				BaseBallGenerator.instance.AddEarthQuakeBall();
			} else if(ballName == Constants.PREF_BLACKHOLE_BALL) {
				BaseBallGenerator.instance.AddBlackHoleBall();
			} else if(ballName == Constants.PREF_LIGHT_BALL) {
				BaseBallGenerator.instance.AddLightBall();
			}
			dugOut.SetBallText();
		}
	}

	void PlaySound(){
	}
}
