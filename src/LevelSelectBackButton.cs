using UnityEngine;

public class LevelSelectBackButton : MonoBehaviour
{

    // Called By Tap  Event
    void OnMouseDown()
    {
    }

    // For Testing Purpose Only
    public void SetBackButton()
    {
        // Public entry point that sends the level-select back action to UIManager.
        UIManager.instance.OnLevelSelectBackButtonClicked();
    }
}
