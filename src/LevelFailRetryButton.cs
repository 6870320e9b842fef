using UnityEngine;

public class LevelFailRetryButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    // Called by Tap Event
    void OnMouseDown()
    {
		// Tap handler that needs a collider. It sends the restart action to UIManager.
		UIManager.instance.OnRestartButtonClicked ();
    }
}
