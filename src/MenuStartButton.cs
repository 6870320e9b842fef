/*
 * On enable, hides the UI root, scales this button for the device type, sets the "Sound"
 * preference to 1 if it has never been stored, and restarts the menu music when sound is on; a tap
 * hands control to the UI manager.
 */
using UnityEngine;

public class MenuStartButton : MonoBehaviour
{
    public GameObject menuBackGround;
    public GameObject uiroot;
    void OnEnable()
    {
        uiroot.SetActive(false);

        SetWidth();
        if (!PlayerPrefs.HasKey("Sound"))
        {
            
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (PlayerPrefs.GetInt("Sound") == 1)
        {

            AudioManager.instance.StopAll();
            AudioManager.instance.menubgSound.Play();
        }
    }
    
    // Use this for initialization
    void Start()
    {
    }

    void OnMouseDown()
    {
        UIManager.instance.OnMenuStartButtonClicked();
    }

    void SetWidth()
    {
        // Devices flagged as neither keep their current scale.
        if (GameManager.instance.isIphone)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
        else if (GameManager.instance.isIpad)
        {
            transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        }
    }
}
