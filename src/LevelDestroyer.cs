/*
 * LevelDestroyer clears one half of the level. Its first collision with anything not tagged
 * SideBoundry picks the left or right side by its x position. It then breaks that side's blocks
 * from GameManager's per-side lists for the current chapter and empties each list. After 0.2 s it
 * hides that side's pins, marks the side destroyed and adds IAP_BALL_LEVEL_DESTROY points with a
 * floating text. Because isLeftDestroyed and isRightDestroyed live on GameManager, a second
 * destroyer hitting an already cleared side does nothing and scores nothing.
 */
using UnityEngine;
using System.Collections;

public class LevelDestroyer : MonoBehaviour {

    private bool isCollided;
    /// <summary>
    /// Stays 0 here, so the pin sweep is timed 0.2 s after the hit.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// isLeft and isRight are set in exclusive branches, so one destroyer only ever works on a
    /// single side.
    /// </summary>
    private bool isLeft;
    private bool isRight;

    public GameObject flyingScore;

    #region Msg

    //-------------------------------------------------------------------------------
    private void Start() {
        if (GameManager.instance.currentChapterId == 6) {
            // Only chapter 6 moves this sprite to the foreground layer.
            ChangeLayer();
        }
    }

    //-----------------------------------------------------------------------------------------
    private void OnCollisionEnter2D(Collision2D other) {
        bool isGlass = true;
        // Touching a side boundary does not count as a hit, so the one-shot stays available for a
        // real contact.
        if (other.transform.CompareTag("SideBoundry")) {
            isGlass = false;
        }
        if (!isCollided && isGlass) {
            isCollided = true;
            // Uses world x, and an x of exactly 0 counts as the left side.
            if (transform.position.x > 0) {
                isRight = true;
            } else {
                isLeft = true;
            }
            if (GameManager.instance.currentChapterId == 1) {
                DestroyAllglassWalls();
            } else if (GameManager.instance.currentChapterId == 2) {
                DestroyAllglassWalls();
                DestroyAllRocks();
            } else if (GameManager.instance.currentChapterId == 3) {
                DestroyAllglassWalls();
                DestroyAllGrassWalls();
                DestroyAllRocks();
            } else if (GameManager.instance.currentChapterId == 4) {
                DestroyAllglassWalls();
                DestroyAllGrassWalls();
                DestroyAllIceWalls();
            } else if (GameManager.instance.currentChapterId == 5) {
                // Unlike Bullet, chapter 5 clears ice and magma at once here, not through Invoke.
                DestroyAllglassWalls();
                DestroyAllIceWalls();
                DestroyAllMagmaWalls();
            } else if (GameManager.instance.currentChapterId == 6) {
                // Chapter 6 clears all five block kinds on the chosen side.
                DestroyAllglassWalls();
                DestroyAllRocks();
                DestroyAllGrassWalls();
                DestroyAllIceWalls();
                DestroyAllMagmaWalls();
            }
            // The side's destroyed flag is set only in DestroyAllPins. Setting it any earlier
            // would make the wall methods called just above skip their work.
            Invoke("DestroyAllPins", waitTime + 0.2f);

        }
    }
    #endregion

    #region Main Methods

    //-----------------------------------------------------------------------------------------
    public void DisableSprite() {
        transform.GetComponent<SpriteRenderer>().enabled = false;
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllglassWalls() {
        // The truth check on each entry below skips list items whose objects were already
        // destroyed.
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject wall in GameManager.instance.leftGlasses) {
                if (wall) {
                    wall.transform.GetComponent<Animator>().enabled = true;
                    wall.transform.GetComponent<Animator>().SetBool("isBroken", true);
                    Destroy(wall, 0.4f);
                } 
            }
            // Emptying the list after the loop means a later call finds nothing left to break on
            // this side.
            GameManager.instance.leftGlasses.Clear();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject wall in GameManager.instance.rightGlasses) {
                if (wall) {
                    wall.transform.GetComponent<Animator>().enabled = true;
                    wall.transform.GetComponent<Animator>().SetBool("isBroken", true);
                    Destroy(wall, 0.4f);
                } 
            }
            GameManager.instance.rightGlasses.Clear();
        }
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllRocks() {
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject wall in GameManager.instance.leftRocks) {
                if (wall) {
                    wall.transform.GetComponent<Animator>().enabled = true;
                    wall.transform.GetComponent<Animator>().SetBool("isBroken", true);
                    Destroy(wall, 0.4f);
                } 
            }
            GameManager.instance.leftRocks.Clear();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject wall in GameManager.instance.rightRocks) {
                if (wall) {
                    wall.transform.GetComponent<Animator>().enabled = true;
                    wall.transform.GetComponent<Animator>().SetBool("isBroken", true);
                    Destroy(wall, 0.4f);
                } 
            }
            GameManager.instance.rightRocks.Clear();
        }
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllGrassWalls() {
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject grass in GameManager.instance.leftGrasses) {
                if (grass) {
                    grass.transform.GetComponent<Animator>().enabled = true;
                    grass.transform.GetComponent<Animator>().SetBool("isExplode", true);
                    Destroy(grass, 0.4f);
                } 
            }
            GameManager.instance.leftGrasses.Clear();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject grass in GameManager.instance.rightGrasses) {
                if (grass) {
                    grass.transform.GetComponent<Animator>().enabled = true;
                    grass.transform.GetComponent<Animator>().SetBool("isExplode", true);
                    Destroy(grass, 0.4f);
                }
            }
            GameManager.instance.rightGrasses.Clear();
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllIceWalls() {
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject ice in GameManager.instance.leftIces) {
                if (ice) {
                    ice.transform.GetComponent<Animator>().enabled = true;
                    // Ice here plays a "isMelted" animation before its delayed removal.
                    ice.transform.GetComponent<Animator>().SetBool("isMelted", true);
                    Destroy(ice, 0.4f);
                } 
            }
            GameManager.instance.leftIces.Clear();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject ice in GameManager.instance.rightIces) {
                if (ice) {
                    ice.transform.GetComponent<Animator>().enabled = true;
                    ice.transform.GetComponent<Animator>().SetBool("isMelted", true);
                    Destroy(ice, 0.4f);
                } 
            }
            GameManager.instance.rightIces.Clear();
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllMagmaWalls() {
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject magma in GameManager.instance.leftMagmas) {
                if (magma) {
                    // Magma only has its animator turned on, with no bool set.
                    magma.transform.GetComponent<Animator>().enabled = true;
                    Destroy(magma, 0.4f);
                } 
            }
            GameManager.instance.leftMagmas.Clear();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject magma in GameManager.instance.rightMagmas) {
                if (magma) {
                    magma.transform.GetComponent<Animator>().enabled = true;
                    Destroy(magma, 0.4f);
                }
            }
            GameManager.instance.rightMagmas.Clear();
        }
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllPins() {
        if (isLeft && !GameManager.instance.isLeftDestroyed) {
            foreach (GameObject pin in GameManager.instance.leftPins) {
                // Pins are not filtered for a boss component here, so every pin in the side list
                // is handled.
                StartCoroutine(DestroyPin(pin));
            }
            GameManager.instance.leftPins.Clear();
            // Set after the pins are scheduled. It blocks any further clearing or scoring for this
            // side in every method.
            GameManager.instance.isLeftDestroyed = true;
            // Scores once per side, so clearing both sides gives the bonus twice.
            FlyScore();
        } else if (isRight && !GameManager.instance.isRightDestroyed) {
            foreach (GameObject pin in GameManager.instance.rightPins) {
                StartCoroutine(DestroyPin(pin));
            }
            GameManager.instance.rightPins.Clear();
            GameManager.instance.isRightDestroyed = true;
            FlyScore();
        }
    }

    //-------------------------------------------------------------------------------
    private void FlyScore() {
        GameObject f = (GameObject)Instantiate(flyingScore, transform.position, Quaternion.identity);
        f.transform.parent = GameManager.instance.currentLevelClone.transform;
        f.GetComponent<tk2dTextMesh>().text = Constants.IAP_BALL_LEVEL_DESTROY.ToString();       
        // Adds the fixed level-destroy bonus straight to the shared chapter total, without
        // BaseBallBase.AddScore.
        GameManager.instance.chapterScoreAmount += Constants.IAP_BALL_LEVEL_DESTROY;
        GameManager.instance.chapterScore.text = GameManager.instance.chapterScoreAmount.ToString();
    }

    //-----------------------------------------------------------------------------------------
    private IEnumerator DestroyPin(GameObject pin) {
        yield return new WaitForSeconds(0.4f);
        // The pin may have been destroyed during the 0.4 s wait, so it is checked before use.
        if (pin) {
            pin.transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
            pin.transform.GetComponent<BoxCollider2D>().enabled = false;
            if (!GameManager.instance.isBossGamePlay) {
                // Each pin still present lowers the remaining count once, outside boss play.
                GameManager.instance.totalPins--;
            }
        }
    }


    //------------------------------------------------------------------------------------------
    private void ChangeLayer() {
        transform.GetComponent<SpriteRenderer>().sortingLayerName = "ForeGround"; 
        // Order 10 within "ForeGround" draws this sprite above lower-ordered sprites on that
        // layer.
        transform.GetComponent<SpriteRenderer>().sortingOrder = 10;
    }
    #endregion
}
