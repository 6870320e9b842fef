/*
 * Shows a pageable set of sprites in one renderer, with previous and next buttons whose art
 * switches between enabled and disabled. On enable it picks the set: in chapter mode from the
 * chapter board's x position, otherwise from the store item position kept by the game manager,
 * then shows the first page. The click handlers step a shared page counter, clamp it to the chosen
 * set, and refresh the image and the button art.
 */
using UnityEngine;

public class Instruction : MonoBehaviour {

	public Sprite[] introSprites;
	public Sprite[] bonusLevelSprites;
	public Sprite[] earthQuakes;
	public Sprite[] blackHoles;
	public SpriteRenderer introSprite;
	public GameObject chapterBorad;
	public GameObject storeItems;
	private int spriteCounter;
	/// <summary>
	/// The set being paged; both click handlers and SetNavigationSprite read it, so it must be
	/// assigned before they run.
	/// </summary>
	private Sprite[] spriteClone;


	public SpriteRenderer previousButton;
	public SpriteRenderer nextButton;

	public Sprite previousEnabled;
	public Sprite previousDisabled;
	public Sprite nextEnabled;
	public Sprite nextDisabled;
	// Use this for initialization
	void OnEnable () {

		if (GameManager.instance.isChapter == true) {
			SetLevelsArray ();
		}
		else
			SetStoreArray();
				// These lines run after either branch, whatever the indentation suggests, so every
				// enable restarts at the first sprite.
				spriteCounter = 0;
				introSprite.sprite = spriteClone [spriteCounter];
				SetNavigationSprite ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	 void SetLevelsArray()
	{

		if (chapterBorad.transform.position.x < -52) {
						spriteClone = bonusLevelSprites;
				} else {
				spriteClone = introSprites;
				}
	}

	 void SetStoreArray(){
		// Thresholds are tested from the right: x above -11 gives earthquakes, -16 < x <= -11
		// black holes, -22 <= x <= -16 bonus levels; below -22 the set from the previous enable
		// stays.
		if (GameManager.instance.storeItemPosition.x > -11f) {
			spriteClone = earthQuakes;
		} else if (GameManager.instance.storeItemPosition.x > -16f) {
					spriteClone = blackHoles;
		} else if (GameManager.instance.storeItemPosition.x >= -22) {
					spriteClone = bonusLevelSprites;

				}
	}


	public void OnPreviousClicked()
	{
		
		spriteCounter--;
		// Clamping keeps the counter at 0 on the first page instead of going to -1.
		spriteCounter = Mathf.Clamp (spriteCounter, 0, spriteClone.Length-1);
		introSprite.sprite = spriteClone [spriteCounter];
		SetNavigationSprite ();

	}
	
	public void OnNextClicked()
	{
		
		spriteCounter++;
		// Clamping keeps the counter on the last page instead of running past the array.
		spriteCounter = Mathf.Clamp (spriteCounter, 0, spriteClone.Length-1);
		introSprite.sprite = spriteClone [spriteCounter];
		SetNavigationSprite ();
		
	}

	void SetNavigationSprite()
	{
		// A one-page set disables both buttons; otherwise the first page disables only previous
		// and the last page disables only next.
		if (spriteCounter == 0 && spriteClone.Length == 1) {
			previousButton.sprite = previousDisabled;
			nextButton.sprite = nextDisabled;
				} else {
					if (spriteCounter == 0) {
							previousButton.sprite = previousDisabled;
							nextButton.sprite = nextEnabled;
					} else if (spriteCounter == spriteClone.Length - 1) {
							previousButton.sprite = previousEnabled;
							nextButton.sprite = nextDisabled;
					} else {
							nextButton.sprite = nextEnabled;
							previousButton.sprite = previousEnabled;
					}
				}
	}
}
