/*
 * Bullet clears blocks and pins when it first hits a block. Its first collision with a Glass,
 * Rock, Magma, Ice or Grass tag starts a chapter-dependent sweep over every object with those tags
 * in the scene, then schedules a pin sweep. Blocks start their break animation where they have one
 * and are destroyed 0.4 s later. Pins are hidden after a further 0.4 s, and each pin still visible
 * lowers GameManager's totalPins count unless a boss game is running.
 */
using UnityEngine;
using System.Collections;

public class Bullet : BaseBallBase {
    public bool isHit;
    /// <summary>
    /// One-shot flag, so later collisions of the same bullet start no new sweeps.
    /// </summary>
    private bool isCollided;
    /// <summary>
    /// waitTime keeps its default of 0 in this class, so the delayed calls below run from the next
    /// invoke check.
    /// </summary>
    private float waitTime;

    #region Msg

    //-----------------------------------------------------------------------------------------
    private void OnCollisionEnter2D(Collision2D other) {
        // Pins and any other tag fall through this test and leave isCollided false.
        if (!isCollided && (other.gameObject.tag == "Glass" || other.gameObject.tag == "Rock" ||
            other.gameObject.tag == "Magma" || other.gameObject.tag == "Ice" ||
            other.gameObject.tag == "Grass")) {
            isCollided = true;
            // Chapter ids outside 1 to 5 clear no blocks but still schedule the pin sweep.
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
                // Invoke finds methods by name string, so renaming these methods stops the call
                // without a compile error.
                Invoke("DestroyAllIceWalls", waitTime);
                Invoke("DestroyAllMagmaWalls", waitTime);
            }
            // The pin sweep starts 0.2 s after the block sweep. Each pin then waits another 0.4 s,
            // so pins vanish about 0.6 s after the hit.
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
            // The 0.4 s delay gives the "isBroken" animation time to play before removal.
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
            // Ice gets no animation trigger here, only the delayed removal.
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
            // One coroutine per pin tagged "Pin"; the boss is left to its own hits.
            if (pin.GetComponent<BossPin>() == null) {
                StartCoroutine(DestroyPin(pin));
            }
        }      
    }

    //-----------------------------------------------------------------------------------------
    private IEnumerator DestroyPin(GameObject pin) {
        // This wait matches the 0.4 s destroy delay used for blocks.
        yield return new WaitForSeconds(0.4f);
        // A pin already hidden was counted when it fell.
        bool isHidden = !pin.transform.GetComponent<BoxCollider2D>().enabled;
        // The pin is hidden and its collider turned off, but not destroyed, so it stays in the
        // scene.
        pin.transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
        pin.transform.GetComponent<BoxCollider2D>().enabled = false;
        // Boss games do not count pins, so the total is left untouched there.
        if (!GameManager.instance.isBossGamePlay && !isHidden) {
            GameManager.instance.totalPins--;
        }
    }

    #endregion
}
