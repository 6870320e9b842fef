/*
 * Slides the special-ball tray between a hidden spot at y 7.5 and an open spot at y 3, moving at
 * 10 units per second toward whichever spot flag selects (1 open, -1 hidden). A tap toggles it
 * only while balls and pins remain, and it sets GameManager.isDugoutClicked. The tray shows the
 * stored counts of the three special balls, refreshed on enable and by DugOutBall after a ball is
 * spent.
 */
using UnityEngine;
using System.Collections;

public class DugOut : MonoBehaviour {
	private Vector3 startPosition;
	private Vector3 endPosition;
	public int flag = -1;
	private float speed = 10;
	public tk2dTextMesh earthQuake;
	public tk2dTextMesh blackHole;
	public tk2dTextMesh lightBall;

	void Awake() {
		startPosition = new Vector3(0, 7.5f, 0);
		endPosition = new Vector3(0, 3, 0);
	}

	void OnEnable() {
		SetBallText();
	}

	void Update() {
		if(flag == 1) {
			transform.position = Vector3.MoveTowards(transform.position, endPosition, Time.deltaTime * speed);
		} else if(flag == -1) {
			transform.position = Vector3.MoveTowards(transform.position, startPosition, Time.deltaTime * speed);
		}
	}

	void OnMouseDown() {
		if(GameManager.instance.totalBalls > 0 &&GameManager.instance.totalPins > 0) {
			PlaySound();
			flag *= -1;
			GameManager.instance.isDugoutClicked = true;
			if(flag == -1) {
				// isDugoutClicked is cleared 0.5 s after closing, unless the tray is open again by
				// then. After opening it stays true until the next close.
				StartCoroutine(SetValue());
			}
		}
	}

	IEnumerator SetValue() {
		yield return new WaitForSeconds(0.5f);
		if(flag == -1)
			GameManager.instance.isDugoutClicked = false;
	}

	internal void SetBallText() {
		earthQuake.text = PlayerPrefs.GetInt("EarthQuakeBall").ToString();
		blackHole.text = PlayerPrefs.GetInt("BlackHoleBall").ToString();
		lightBall.text = PlayerPrefs.GetInt("LightBall").ToString();
	}

	/// <summary>
	/// Disabling snaps the tray back to hidden, so it reappears closed.
	/// </summary>
	void OnDisable() {
		flag = -1;
		transform.position = startPosition;
	}

	private void PlaySound(){
		if(PlayerPrefs.GetInt("Sound") == 1) {
			AudioManager.instance.pop_up.Play();
		}
	}
}
