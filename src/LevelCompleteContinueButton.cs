using UnityEngine;

public class LevelCompleteContinueButton : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //  Called By Tap  Event
    void OnMouseDown()
    {
        // Tap handler that needs a collider. It forwards the continue action to UIManager.
        UIManager.instance.OnContinueButtonClicked();
    }
}
