using UnityEngine;

public class RestartButton : MonoBehaviour {

    // Called By Tap  Event
    void OnMouseDown()
    {
        // The button hides itself first, and an inactive object gets no more taps, so one press
        // restarts only once.
        gameObject.SetActive(false);
		UIManager.instance.OnRestartButtonClicked ();
    }
}
