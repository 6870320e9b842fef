/*
 * Forwards a tap on this object to the UI manager's tutorial exit handler.
 */
using UnityEngine;

public class TutorialExitButton : MonoBehaviour
{
    
    void OnMouseDown()
    {
        UIManager.instance.OnTutorialExitButtonClicked();
    }
}
