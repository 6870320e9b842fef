using UnityEngine;

public class PauseRetryButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    // Called By Tap  Event
    void OnMouseDown()
    {
        // Pause-screen retry uses the same UIManager action as level-complete retry.
        UIManager.instance.OnRetryButtonClicked();
    }
}
