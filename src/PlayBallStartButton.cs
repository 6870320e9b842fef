using UnityEngine;

public class PlayBallStartButton : MonoBehaviour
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
        // Tap handler that needs a collider. It forwards play-ball start to UIManager.
        UIManager.instance.OnPlayBallStartButtonClicked();
    }
}
