using UnityEngine;

/// <summary>
/// Swipe pager: each drag steps the target x by x_variation, and Update eases toward it.
/// </summary>
public class MyScrollView : MonoBehaviour {
	
	Vector3 myPosition;
	Vector3 startPosition;
	Vector3 endPosition;
	int counter;
	
	//To Improve smoothness increase the value of speed
	float speed = 30f;

	public float minX = -22f;
	public float maxX;
	public float x_variation = 13f;

	public bool isChapterSelectScene;
	
	// Use this for initialization
	void OnEnable () {
		if (isChapterSelectScene)
		{
			Vector3 mypos = transform.position;
			// In the chapter scene, the start position is read from the key the chapter buttons
			// also use.
			mypos.x = PlayerPrefs.GetFloat("ChapterPosition");
			transform.position = mypos;
		}
		myPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
			// Unscaled time keeps paging animated even when Time.timeScale is 0.
			transform.position = Vector3.MoveTowards(transform.position,myPosition,Time.unscaledDeltaTime * speed);
	}

	void OnMouseDown()
	{
		counter = 0;
		startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
	}
	
	void OnMouseDrag()
	{
		//Added Counter just to improve smmothness otherwise if the below statements are directley placed inside OnMouseDrag
		//the function will be called too many times which will result in jerks.
		counter += 1;
		
		// counter resets only in OnMouseDown, so one press steps at most one page.
		if (counter == 3)
			DoDragging();
		
	}
	
	void DoDragging()
	{
        PlayPageChangeSound();
		endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		// Only the direction counts: a drag of any length moves a full page.
		if (endPosition.x < startPosition.x)
		{
			myPosition.x -= x_variation;
		}
		else if (endPosition.x > startPosition.x)
		{
			myPosition.x += x_variation;
		}
		
		// Example: with minX -22 and a step of 13, x goes 0, then -13, then -22 after the clamp.
		myPosition.x = Mathf.Clamp(myPosition.x,minX,maxX);
	}

	void OnDisable()
	{
		if (isChapterSelectScene)
		{
			// Snaps to the target so the saved value matches what was shown.
			transform.position = myPosition;
			PlayerPrefs.SetFloat("ChapterPosition", myPosition.x);

		}
		else
		{
			// The store position is kept in GameManager. The pager is then reset so the next
			// enable starts at the origin.
			GameManager.instance.storeItemPosition = gameObject.transform.position;
			
			transform.position = Vector3.zero;
			myPosition = Vector3.zero;
		}
	}

    void PlayPageChangeSound()
    {
        // The int overload excludes the maximum, so rand is 0, 1 or 2.
        int rand = Random.Range(0, 3);

        if(PlayerPrefs.GetInt("Sound") == 1)
        {
            if (rand == 0)
            {
                AudioManager.instance.page_change.Play();
            }
            else if (rand == 1)
            {
				AudioManager.instance.swipe_3.Play();
            }
            else if (rand == 2)
            {        AudioManager.instance.swipe_4.Play();
            }
        }
       
    }
}
