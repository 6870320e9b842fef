/*
 * Draws a pause button with OnGUI in a scaled rectangle whose last size value grows by 25 on
 * screens exactly 1136 pixels wide. Clicks during pause or game over do nothing.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	
	public float aspectRatio;

	public GUIStyle pauseButton;
	private float widt;

	// Use this for initialization
	void Start () 
	{
		widt = Screen.width;

		if (widt == 1136) 
		{
			widt = 25;
		}
		else
		{
			widt = 0;
		}
	}

	void OnGUI()
	{
		if (UnityEngine.GUI.Button(ScaleRect.scaledRect(50, 50, 75, 75 + widt), " ",pauseButton))
		{
			if (GameManager.instance.isPause || GameManager.instance.isgameOver)
			{
				return;
			}
			UIManager.instance.OnPauseButtonClicked();
		}
	}
}
