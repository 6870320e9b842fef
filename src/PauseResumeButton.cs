using UnityEngine;

public class PauseResumeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    // Called By Tap  Event
    void OnMouseDown()
    {
        // Tap handler that needs a collider. It resumes the game through UIManager.
        UIManager.instance.OnResumeButtonClicked();
    }
}
