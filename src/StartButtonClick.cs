/*
 * Forwards a click on this object to UIManager's menu start handler.
 */
using UnityEngine;

public class StartButtonClick : MonoBehaviour
{

    void OnClick()
    {
        UIManager.instance.OnMenuStartButtonClicked();
    }
}
