using UnityEngine;

public class ChapterSelectBckButton : MonoBehaviour {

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
        // Tap handler that needs a collider. It forwards the chapter-select back action to
        // UIManager.
        UIManager.instance.OnChapterSelectBackButtonClicked();
    }
}
