/*
 * Granade does area damage around the ball. OverLapCircle, called from outside this class, runs
 * once per grenade. It plays an explosion sound if the "Sound" preference is 1, finds every
 * collider within a radius of 1 and handles glass, rock, magma and pins by tag. Blocks whose
 * centre lies within dieDistance break, and others only switch to a damaged sprite and flag.
 * Non-boss pins show a dead sprite, and after 1 s they are hidden, removed from totalPins and
 * added to GameManager's levelPins.
 */
using UnityEngine;
using System.Collections;

public class Granade : BaseBallBase {

	#region Variables
	
	public Sprite brokenGlass;
	public Sprite brokenRock;
	public Sprite pinDeadSprite;
	public Sprite brokenMagma;
	
	private bool isOverLapped;
	/// <summary>
	/// Blocks found by the overlap whose centre is nearer than this break outright. A long wall
	/// whose collider touches the circle but whose centre is 3.5 units away is only marked damaged.
	/// </summary>
	private float dieDistance = 3f;
	
	#endregion
	

    #region Main Methods

    //----------------------------------------------------------------------------------------------
    public void OverLapCircle() {
        // Makes the explosion one-shot, so repeated calls give no second sound or second round of
        // damage.
        if (!isOverLapped) {
            PlayExplosionSound();
            isOverLapped = true;
            // The search radius is 1 around the grenade. Ice and grass are not listed below, so
            // they are ignored.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 1f);
            foreach (Collider2D col in colliders) {
                if (col.transform.CompareTag("Glass")) {
                    DestroyGlass(col.gameObject);
                } else if (col.transform.CompareTag("Rock")) {
                    DestroyRock(col.gameObject);
                } else if (col.transform.CompareTag("Pin")) {
                    DestroyPin(col.gameObject);
                } else if (col.transform.CompareTag("Magma")) {
                    DestroyMagma(col.gameObject);
                }
            }          
        }
    }

    void PlayExplosionSound() {
        // Plays the sound only when the "Sound" preference is exactly 1. A missing key reads as 0,
        // so it stays silent.
        if (PlayerPrefs.GetInt("Sound") == 1) {
            AudioManager.instance.explosion.Play();
        }
    }
    
    //----------------------------------------------------------------------------------------------
    private void DestroyMagma(GameObject other) {
        float dist = Vector3.Distance(transform.position, other.transform.position);
        if (other && dist < dieDistance) {
            other.transform.GetComponent<Animator>().enabled = true;
            // Making the collider a trigger lets other bodies pass through during the 0.6 s before
            // removal.
            other.transform.GetComponent<BoxCollider2D>().isTrigger = true;
            Destroy(other.gameObject, 0.6f);
        } else {
            other.transform.GetComponent<SpriteRenderer>().sprite = brokenMagma;
            other.transform.GetComponent<Magma>().isDamaged = true;
        }
    }
    
    //----------------------------------------------------------------------------------------------
    private void DestroyGlass(GameObject other) {
		float dist = Vector3.Distance (transform.position, other.transform.position);
		if (other && dist < dieDistance) {
			other.transform.GetComponent<Animator> ().enabled = true;
			other.transform.GetComponent<Animator>().SetBool("isBroken",true);
			other.transform.GetComponent<BoxCollider2D> ().isTrigger = true;						
			Destroy (other.gameObject, 0.4f);
		} else {
			other.transform.GetComponent<SpriteRenderer>().sprite = brokenGlass;
			// The damaged flag on Glass is left for that component to act on.
			other.transform.GetComponent<Glass>().isDamaged = true;
		}
    }
    
    //----------------------------------------------------------------------------------------------
    private void DestroyRock(GameObject other) {
		float dist = Vector3.Distance (transform.position, other.transform.position);
		if (other && dist < dieDistance) {
			other.transform.GetComponent<Animator> ().enabled = true;
			other.transform.GetComponent<Animator>().SetBool("isBroken",true);
			// Rock is hidden and its collider turned off, not destroyed, so the object stays in
			// the scene.
			other.transform.GetComponent<SpriteRenderer> ().enabled = false;
			other.transform.GetComponent<BoxCollider2D> ().enabled = false;
		} else {
			other.transform.GetComponent<SpriteRenderer>().sprite = brokenRock;
			other.transform.GetComponent<Rock>().isDamaged = true;
		}
    }
    
    //----------------------------------------------------------------------------------------------
    private void DestroyPin(GameObject other) {
        // Boss pins are skipped and keep their normal sprite.
        if (other.GetComponent<BossPin>() == null) {
            other.transform.GetComponent<SpriteRenderer>().sprite = pinDeadSprite;
            StartCoroutine(DestroySelf(other));
        }
    }
    
    //----------------------------------------------------------------------------------------------
    private IEnumerator DestroySelf(GameObject other) {
        // The dead sprite stays visible for 1 s before the pin disappears.
        yield return new WaitForSeconds(1f);
        other.transform.GetComponent<SpriteRenderer>().renderer.enabled = false;
        other.transform.GetComponent<BoxCollider2D>().enabled = false;
        // Each killed pin lowers the remaining count by one and is recorded in levelPins.
        GameManager.instance.totalPins--;
        GameManager.instance.levelPins.Add(other);
    }

    #endregion
}
