using UnityEngine;

public class LevelCompleteExitButton : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // Called By Tap  Event
    void OnMouseDown()
    {
        // Tap handler that needs a collider. It forwards the exit action to UIManager.
        UIManager.instance.OnExitButtonClicked();
    }
}
