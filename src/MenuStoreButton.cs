using UnityEngine;

public class MenuStoreButton : MonoBehaviour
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
        // Tap handler that needs a collider. It opens the store through UIManager.
        UIManager.instance.OnStoreButtonClicked();
    }
}
