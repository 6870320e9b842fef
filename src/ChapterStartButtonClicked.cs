using UnityEngine;

public class ChapterStartButtonClicked : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnMouseDown()
	{
        // The object's name must be an integer chapter id, or int.Parse throws.
        PlayerPrefs.SetInt("CurrentChapter", int.Parse(transform.name));
        GameManager.instance.currentChapterId = int.Parse(transform.name);
        UIManager.instance.OnChapterSelectStartButtonClicked();
    }
}
