/*
 * Earthquake runs the same one-shot clearing as Bullet on a plain MonoBehaviour, so it has no
 * launch or scoring of its own. Its first collision with a block tag picks block kinds by
 * GameManager's currentChapterId, breaks and destroys every matching object, then sweeps pins 0.2
 * s later. Each non-boss pin is hidden after 0.4 s, and totalPins drops only for pins that were
 * still visible, outside boss games.
 */
using UnityEngine;
using System.Collections;

public class Earthquake : MonoBehaviour {

    /// <summary>
    /// Set on the first block contact so that a single quake clears the level once.
    /// </summary>
    private bool isCollided;
    /// <summary>
    /// Left at 0 here, so the chapter-5 ice and magma removal and the pin sweep are timed from the
    /// moment of the hit.
    /// </summary>
    private float waitTime;

    #region Msg

    //-----------------------------------------------------------------------------------------
    private void OnCollisionEnter2D(Collision2D other) {
        // Only the five block tags trigger the sweep, and touching a pin or anything else does
        // nothing.
        if (!isCollided && (other.gameObject.tag == "Glass" || other.gameObject.tag == "Rock" ||
            other.gameObject.tag == "Magma" || other.gameObject.tag == "Ice" ||
            other.gameObject.tag == "Grass")) {
            isCollided = true;
            // In chapter 3, for example, glass, grass and rock go, but ice and magma stay.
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
                DestroyAllglassWalls();
                Invoke("DestroyAllIceWalls", waitTime);
                Invoke("DestroyAllMagmaWalls", waitTime);
            }
            // The pin sweep runs for every chapter id, even ones with no block branch.
            Invoke("DestroyAllPins", waitTime+0.2f);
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
        GameObject[] walls = GameObject.FindGameObjectsWithTag("Glass");
        foreach (GameObject wall in walls) {
			wall.GetComponent<Animator>().enabled = true;
            wall.transform.GetComponent<Animator>().SetBool("isBroken", true);
            // Destroy with a delay lets the break animation run before the wall is removed.
            Destroy(wall,0.4f);
        } 
    }

    private void DestroyAllRocks() {
        GameObject[] walls = GameObject.FindGameObjectsWithTag("Rock");
        foreach (GameObject wall in walls) {
			wall.GetComponent<Animator>().enabled = true;
            wall.transform.GetComponent<Animator>().SetBool("isBroken",true);                         
            Destroy(wall, 0.4f);
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllGrassWalls() {
        GameObject[] grasses = GameObject.FindGameObjectsWithTag("Grass");
        foreach (GameObject grass in grasses) {           
            grass.transform.GetComponent<Animator>().enabled = true;
            grass.transform.GetComponent<Animator>().SetBool("isExplode",true);
            Destroy(grass, 0.4f);
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllIceWalls() {
        GameObject[] ices = GameObject.FindGameObjectsWithTag("Ice");
        foreach (GameObject ice in ices) {
            // Ice and magma have no animation trigger here and are simply removed 0.4 s later.
            Destroy(ice, 0.4f);
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllMagmaWalls() {
        GameObject[] magmas = GameObject.FindGameObjectsWithTag("Magma");
        foreach (GameObject magma in magmas) {
            Destroy(magma, 0.4f);
        } 
    }

    //-----------------------------------------------------------------------------------------
    private void DestroyAllPins() {
        GameObject[] pins = GameObject.FindGameObjectsWithTag("Pin");
        foreach (GameObject pin in pins) {
            // The boss is left to its own hits.
            if (pin.GetComponent<BossPin>() == null) {
                // One coroutine runs for each non-boss pin, so all pins hide together after the
                // same delay.
                StartCoroutine(DestroyPin(pin));
            }
        }      
    }

    //-----------------------------------------------------------------------------------------
    private IEnumerator DestroyPin(GameObject pin) {
        yield return new WaitForSeconds(0.4f);
        // A pin already hidden was counted when it fell.
        bool isHidden = !pin.transform.GetComponent<BoxCollider2D>().enabled;
        // Hiding instead of destroying keeps the pin object alive for other code that refers to
        // it.
        pin.transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
        pin.transform.GetComponent<BoxCollider2D>().enabled = false;
        // The count drops once per pin that was still active, and never during boss play.
        if (!GameManager.instance.isBossGamePlay && !isHidden) {
            GameManager.instance.totalPins--;
        }
    }

    #endregion
}
