/*
 * Turns a quick double tap into an animated camera zoom while play is paused. Each press counts
 * toward a 0.25 s window, and when more than one press lands in it, time scale drops to 0 and
 * camera follow stops. Each following frame then steps the orthographic size toward 10 or toward
 * 5, depending on GameManager.isZoomIn. Reaching the limit flips isZoomIn and restores time scale,
 * and after zooming back to 5 camera follow resumes.
 */
using UnityEngine;

public class DoubleClick : MonoBehaviour 
{
	bool mouseClicksStarted;
	int mouseClicks;
	float mouseTimerLimit;
	private float minSize = 5f;
	private float maxSize = 10f;
	private float diff = 0.15f;

	void Start () {
		mouseClicksStarted = false;
		mouseClicks = 0;
		mouseTimerLimit = 0.25f;
		GameManager.instance.isDoubleclick = false;
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0) && !DetectTouchObject()) {
			CheckDoubleClick();
		}
		if (GameManager.instance.isDoubleclick) {
			if (GameManager.instance.isZoomIn) {
				DoZoomIn();
			} else {
				DoZoomOut();
			}
		}
	}

	private bool DetectTouchObject () {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if((Physics.Raycast (ray,out hit)) && Input.GetMouseButtonDown(0)) {
			if (hit.transform.CompareTag ("Retry")) {
				return false;
			} else {
				return false;
			}
		}
		return false;
	}



	void CheckDoubleClick(){

		mouseClicks++;
		
		// Only the first press schedules the check. Later presses inside the window just raise the
		// count.
		if ( mouseClicksStarted )
			return;

		mouseClicksStarted = true;
	
		Invoke("checkMouseDoubleClick",mouseTimerLimit);
	}
	
	void checkMouseDoubleClick(){
		if (mouseClicks > 1 && !GameManager.instance.isDoubleclick)
		 {
			GameManager.instance.isDoubleclick = true;
			Time.timeScale = 0;
			GameManager.instance.stopCameraFollow = true;
			if(GameManager.instance.isZoomIn) {
				Camera.main.transform.position = new Vector3(0,1,-10);
			}
		}
		mouseClicksStarted = false;
		mouseClicks = 0;
	}

	/// <summary>
	/// Each frame adds 0.15 to both size and camera y, so the view's lower edge (y minus size)
	/// stays put. From 5 it takes 34 frames to clamp to exactly 10, which ends the zoom.
	/// </summary>
	void DoZoomIn() {
		GameManager.instance.camSize += diff;
		GameManager.instance.camSize = Mathf.Clamp(GameManager.instance.camSize, minSize, maxSize);
		Camera.main.orthographicSize = GameManager.instance.camSize;
		Vector3 pos = Camera.main.transform.position;
		pos.y += diff;
		Camera.main.transform.position = pos;
		if(GameManager.instance.camSize == maxSize) {
			GameManager.instance.isDoubleclick = false;
			GameManager.instance.isZoomIn = false;
			Time.timeScale = 1;
		}
	}

	void DoZoomOut() {
		GameManager.instance.camSize -= diff;
		GameManager.instance.camSize = Mathf.Clamp(GameManager.instance.camSize,minSize,maxSize);
		Camera.main.orthographicSize = GameManager.instance.camSize;
		Vector3 pos = Camera.main.transform.position;
		pos.y -= diff;
		Camera.main.transform.position = pos;
		if(GameManager.instance.camSize == minSize) {
			GameManager.instance.isDoubleclick = false;
			GameManager.instance.isZoomIn = true;
			Time.timeScale = 1;
			GameManager.instance.stopCameraFollow = false;
		}
	}
}
