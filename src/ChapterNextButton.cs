/*
 * Slides the chapter select panel 11 units left per tap, tweened over 0.5 s, and saves its x under
 * the "ChapterPosition" preference on disable so the same page comes back on enable.
 */
using UnityEngine;
using System.Collections;

public class ChapterNextButton : MonoBehaviour
{
	public GameObject chapterSelectPanel;
	bool touchEnabled;

	void OnEnable()
	{
		touchEnabled = true;

		Vector3 mypos = chapterSelectPanel.transform.position;
		mypos.x = PlayerPrefs.GetFloat ("ChapterPosition");
		chapterSelectPanel.transform.position = mypos;
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnMouseDown()
	{
		if (touchEnabled)
		{
			touchEnabled = false;
			Vector3 myLocation = chapterSelectPanel.transform.position;
			myLocation.x -= 11.0f;

			myLocation.x = Mathf.Clamp(myLocation.x, Constants.CHAPTER_SELECT_X_LIMIT, 0f);

			iTween.MoveTo(chapterSelectPanel, myLocation, 0.5f);
			StartCoroutine(SetTouchEnable());
		}
    }

	void OnDisable()
	{
		PlayerPrefs.SetFloat ("ChapterPosition", chapterSelectPanel.transform.position.x);
	}

	IEnumerator SetTouchEnable()
	{
		// Waiting 0.7 s outlasts the 0.5 s tween, so taps made during a move are ignored.
		yield return new WaitForSeconds(0.7f);
		touchEnabled = true;
	}
}
