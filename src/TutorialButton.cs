/*
 * Records on the game manager whether the tutorial was opened from chapter select or from the
 * store, then opens it.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour
{

    public bool isChapterSelectScene;
    public bool isStoreScene;

    void OnMouseDown()
    {
        SetValue();
        UIManager.instance.OnTutorialButtonClicked();
    }

    void SetValue()
    {
        if (isChapterSelectScene)
        {

            GameManager.instance.isChapter = true;
            GameManager.instance.isStore = false;
        }
        // This check runs second, so if both flags are ticked the store setting wins.
        if (isStoreScene)
        {
            GameManager.instance.isStore = true;
            GameManager.instance.isChapter = false;
        }
    }
}
