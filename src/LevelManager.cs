/*
 * Instantiates the prefab for the current chapter and level and hands the instance to GameManager,
 * which UnLoadLevel later destroys.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
	public static LevelManager instance;
	public GameObject[] chapter1levels;
	public GameObject[] chapter2levels;
	public GameObject[] chapter3levels;
	public GameObject[] chapter4levels;
	public GameObject[] chapter5Levels;
	public GameObject[] chapter6Levels;

	GameObject[] levels;
	public Transform gameScene;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
	}

	public void LoadLevel()
	{
		SelectChapterLevels ();
		// Level ids are 1-based: level 1 loads index 0 of the chosen array.
		GameManager.instance.currentLevelClone = (GameObject)Instantiate (levels[GameManager.instance.currentLevelId-1]);
	}

	public void UnLoadLevel()
	{
		Destroy (GameManager.instance.currentLevelClone);
		GameManager.instance.currentLevelClone = null;
	}


	/// <summary>
	/// Reads "CurrentChapter" from PlayerPrefs; any value other than 1 to 6, including 0 for a
	/// missing key, leaves levels as it was.
	/// </summary>
	void SelectChapterLevels()
	{
		int currentChapter  = PlayerPrefs.GetInt ("CurrentChapter");

		if (currentChapter == 1)
			levels = chapter1levels;

		else if (currentChapter == 2)
			levels = chapter2levels;
		else if(currentChapter == 3)
		{
			levels = chapter3levels;
		}
		else if(currentChapter == 4)
		{
			levels = chapter4levels;

		}
		else if(currentChapter == 5)
		{
			levels = chapter5Levels;
			
		}
		else if(currentChapter == 6)
		{
			levels = chapter6Levels;
			
		}
	}


}
