using UnityEngine;

public class PauseExitButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    // Called By Tap  Event
    void OnMouseDown()
    {
		// Pause-screen exit uses the same UIManager action as the level exits.
		UIManager.instance.OnExitButtonClicked ();
    }
}
