using UnityEngine;

public class LevelFailExitButton : MonoBehaviour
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
        // Same exit action as the level-complete and pause exit buttons.
        UIManager.instance.OnExitButtonClicked();
    }
}
