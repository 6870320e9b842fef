/*
 * Keeps the per-level state that the UI, level loader and block scripts share through the static
 * instance: game-over and pause flags, ball and pin counters, camera settings and per-side lists
 * of blocks. Block scripts add themselves to the left and right lists from their own Start, so
 * Awake creates those lists first. UIManager's reset writes many of these fields back to their
 * defaults between levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    // Container
    internal GameObject lastBaseBall;
    /// <summary>
    /// Level prefab instance made by LevelManager.LoadLevel and destroyed by UnLoadLevel.
    /// </summary>
    internal GameObject currentLevelClone;

    // Variables
    internal bool isgameOver;
    internal bool isHittoGlass;
    internal bool setBowlToPitch;
    internal bool isPause;
    internal bool isBossGamePlay;
    internal float chapterScoreAmount;
    /// <summary>
    /// Cleared by a block on the matching side when it registers in Start.
    /// </summary>
    internal bool isLeftDestroyed;
    internal bool isRightDestroyed;
    internal List<GameObject> levelPins;
    internal bool isPanelObjectMoving;
    internal bool isLighOn;
    internal bool isIpad;
    internal bool isIphone;


    // Public Varibales
    public int totalPins;
    public int currentLevelId;
    public int totalBalls;
    public int currentChapterId;
    public int levelTotalBalls;
    internal int levelStar;
    public float camSize = 5.0f;
    public bool isBallGenerated = true;
    public bool isDoubleclick;
    public bool stopCameraFollow;
	public GameObject lampScreen;    
	public GameObject darkNight;

	public Sprite magmaNormalSprite;
	public Sprite magmaBrokenSprite;

    /// <summary>
    /// -1 is the value UIManager restores on every reset.
    /// </summary>
    internal int panelCounter = -1;
    internal bool isAllowBallPlus = true;
    public bool isZoomIn = true;
    public tk2dTextMesh chapterScore;

    // Object References
    public GameObject pitcher;
    internal bool isDugoutClicked;
    internal List<GameObject> leftGlasses;
    internal List<GameObject> rightGlasses;

    internal List<GameObject> leftRocks;
    internal List<GameObject> rightRocks;

    internal List<GameObject> leftGrasses;
    internal List<GameObject> rightGrasses;

    internal List<GameObject> leftIces;
    internal List<GameObject> rightIces;

    internal List<GameObject> leftMagmas;
    internal List<GameObject> rightMagmas;

    internal List<GameObject> leftPins;
    internal List<GameObject> rightPins;

    internal bool isChapter;
    internal Vector3 cameraPosition = new Vector3(0.0f, 0.6f, -10.0f);
    internal bool isStore;
    internal Vector3 storeItemPosition;

    internal string GameName = "com.quavatia.chaossluggers";


    void Awake()
    {
		FindDevice ();
        // The lists are built before instance is published, so no caller can reach a GameManager
        // whose block lists are null.
        InitializeList();
        instance = this;
        levelPins = new List<GameObject>();

        // While this is false, Input reports only a single touch.
        Input.multiTouchEnabled = false;
    }

    void Update ()
    {
    }

    void InitializeList()
    {
        leftGlasses = new List<GameObject>();
        rightGlasses = new List<GameObject>();

        leftRocks = new List<GameObject>();
        rightRocks = new List<GameObject>();

        leftGrasses = new List<GameObject>();
        rightGrasses = new List<GameObject>();

        leftIces = new List<GameObject>();
        rightIces = new List<GameObject>();

        leftMagmas = new List<GameObject>();
        rightMagmas = new List<GameObject>();

        leftPins = new List<GameObject>();
        rightPins = new List<GameObject>();

    }

	/// <summary>
	/// Always marks the device as an iPhone; isIpad keeps its default false.
	/// </summary>
	void FindDevice()
	{
		//For iphone
		isIphone = true;
	}

	/// <summary>
	/// Only logs the aspect-ratio verdict and the two flags, changing neither; for example 1136x640
	/// gives 1.775, logged as iPhone, and 1024x768 gives 1.33, logged as iPad.
	/// </summary>
	void FindDeviceByRatio()
	{
		Debug.Log (Screen.width + " : " + Screen.height);
		print ((float)Screen.width / (float)Screen.height);

		if ((float)Screen.width / (float)Screen.height >= 1.5f)
		{
			Debug.Log ("Its Iphone");
		}
		else
		{
			Debug.Log ("Its Ipad");
		}

		Debug.Log ("IS IPAD : " + isIpad);
		Debug.Log ("IS IPHONE : " + isIphone);
	}
}
