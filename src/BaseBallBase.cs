/*
 * A Unity base for thrown balls. On Start it sets the current level's swipeOnMouseUp flag,
 * reparents itself under the object tagged "Level" and pushes its 2D rigidbody along its own up
 * axis. AddScore adds the point constant for a hit tag to GameManager's chapter score and shows it
 * in a floating text made by FlyScore. The score is kept in GameManager.instance and shared with
 * any other scoring code, and OnDisable sets GameManager's setBowlToPitch flag.
 */
using UnityEngine;

public class BaseBallBase : MonoBehaviour {

    /// <summary>
    /// Guards AddScore; Start clears it and only a true value blocks scoring.
    /// </summary>
    protected bool isScoreAdded;
    public bool isDead;
    public bool isCalled;
    public bool isHitToPin;
    public bool isBossTouched;
    /// <summary>
    /// Start multiplies this by 3, so by default the launch force is 900 along transform.up.
    /// </summary>
    protected float speed = 300f;

    public bool isAllowSwype = true;
    public bool shouldBounce = true;

    public GameObject flyingScore;


    #region  Msg
    
    //-------------------------------------------------------------------------------
    private void Start() {
        GameManager.instance.currentLevelClone.GetComponent<Level>().swipeOnMouseUp = true;
        isScoreAdded = false;
        // FindGameObjectWithTag returns null when nothing carries the tag, so this needs a "Level"
        // object in the scene.
        transform.parent = GameObject.FindGameObjectWithTag("Level").transform;
        this.transform.rigidbody2D.AddForce(transform.up * speed * 3f);
    }

    //-------------------------------------------------------------------------------
    private void OnDisable() {
        GameManager.instance.setBowlToPitch = true;
    }

    #endregion

    #region Main Methods

    //-------------------------------------------------------------------------------
    private void ChangeBlackHoleAnimation() {
        transform.GetComponent<Animator>().SetBool("isBattedEnd", true);
    }

    //-------------------------------------------------------------------------------
    public void AddScore(string tag) {
        // With the flag set, neither the floating text nor the score change happens.
        if (!isScoreAdded) {
            FlyScore(tag);
            // Starts from GameManager's running total. An unknown tag adds nothing, but FlyScore
            // still shows "0".
            float scoreAmt = GameManager.instance.chapterScoreAmount;
            if (tag == "Glass") {
                scoreAmt += Constants.GLASS_POINT;
            } else if (tag == "Rock") {
                scoreAmt += Constants.ROCK_POINT;
            } else if (tag == "Grass") {
                scoreAmt += Constants.GRASS_POINT;
            } else if (tag == "Ice") {
                scoreAmt += Constants.ICE_POINT;
            } else if (tag == "Magma") {
                scoreAmt += Constants.MAGMA_POINT;
            } else if (tag == "Pin") {
                scoreAmt += Constants.PIN_POINT;
            } else if (tag == "BossPin") {
                scoreAmt += Constants.BOSS_PIN_POINT;
            }
            GameManager.instance.chapterScoreAmount = scoreAmt;
            // The label is rewritten from the float total each time, for example 120 plus a
            // 10-point glass shows "130".
            GameManager.instance.chapterScore.text = scoreAmt.ToString(); 
        }
    }

    //-------------------------------------------------------------------------------
    private void FlyScore(string tag) {
        Vector3 position = transform.position;
        // Raises the floating text half a unit above the ball so it does not cover it.
        position.y += 0.5f;
        GameObject f = (GameObject)Instantiate(flyingScore, position, Quaternion.identity);
        // Parenting to the level clone ties the text to that level's lifetime.
        f.transform.parent = GameManager.instance.currentLevelClone.transform;
        if (tag == "Glass") {
            f.GetComponent<tk2dTextMesh>().text = Constants.GLASS_POINT.ToString();
        } else if (tag == "Rock") {
            f.GetComponent<tk2dTextMesh>().text = Constants.ROCK_POINT.ToString();
        } else if (tag == "Grass") {
            f.GetComponent<tk2dTextMesh>().text = Constants.GRASS_POINT.ToString();
        } else if (tag == "Ice") {
            f.GetComponent<tk2dTextMesh>().text = Constants.ICE_POINT.ToString();
        } else if (tag == "Magma") {
            f.GetComponent<tk2dTextMesh>().text = Constants.MAGMA_POINT.ToString();
        } else if (tag == "Pin") {
            f.GetComponent<tk2dTextMesh>().text = Constants.PIN_POINT.ToString();
        } else if (tag == "BossPin") {
            f.GetComponent<tk2dTextMesh>().text = Constants.BOSS_PIN_POINT.ToString();
        } else {
            f.GetComponent<tk2dTextMesh>().text = "0";
        }
    }

    #endregion
}
