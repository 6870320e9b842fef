/*
 * On enable, shows the UI root, starts menu music if needed, and activates only the grid for the
 * device type, giving the iPhone grid a taller stretch. It then trims the grid's children for
 * chapter 6, resets the scroll view and shows only the current chapter's background. OnDisable
 * puts the stretch height back and hides the UI root.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {
	public GameObject uiroot;
	public GameObject uiGrid;
	public GameObject uiiphneGrid;
	public GameObject[] levelbg;
	public UIStretch scrollStrach;
	public UIScrollView scrollview;
	// Use this for initialization
	void OnEnable () {
		uiroot.SetActive (true);
		PlaySound ();
		DeActiveAll ();
		if (GameManager.instance.isIphone) {
			// Height 0.8 here; OnDisable sets it back to 0.6.
			scrollStrach.relativeSize = new Vector2(1,.8f);
			uiiphneGrid.SetActive(true);
			SetContainer(uiiphneGrid);
		} else {
			uiGrid.SetActive(true);
			SetContainer(uiGrid);
		}
		scrollview.ResetPosition ();
		SetBackGrounds ();
	}

	void DeActiveAll() 
	{
		uiGrid.SetActive (false);
		uiiphneGrid.SetActive (false);
	}

	void SetBackGrounds() {
		for (int i=0; i< levelbg.Length; i++) {
			// currentChapterId is one-based, so chapter 1 activates levelbg[0].
			if( i == GameManager.instance.currentChapterId - 1)
			{
				levelbg[i].SetActive(true);
			}
		else
			{
				levelbg[i].SetActive(false);
			}
		}
	}

	void SetContainer( GameObject grid) {
		var childCountOfContainer = grid.transform.childCount;
		// Children with an index above the limit are hidden; for chapter 6 the limit is 9, so
		// children 0 to 9 stay visible, while otherwise the limit equals the child count and all
		// of them show.
		if (GameManager.instance.currentChapterId == 6) {
			 childCountOfContainer = 9;
				} 
		for (int i = 0; i < grid.transform.childCount; i++) {
			if (i > childCountOfContainer) {
					grid.transform.GetChild (i).gameObject.SetActive (false);
					} else {
					grid.transform.GetChild (i).gameObject.SetActive (true);
				}
		}
	}

	void PlaySound() {
	if (PlayerPrefs.GetInt ("Sound") == 1 ) {
				if (!AudioManager.instance.menubgSound.isPlaying) {
						AudioManager.instance.StopAll ();
						AudioManager.instance.menubgSound.Play ();
				}
			}
	}

	void OnDisable() {
		scrollStrach.relativeSize = new Vector2(1,.6f);
		uiroot.SetActive (false);

	}
	
}
