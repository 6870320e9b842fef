/*
 * Runs a level's touch play. On enable it fills each placeholder under PanelObjects with a random
 * panel object. While the game is neither over nor paused, it turns presses and drags into swipes:
 * a press records the start point and spawns a trail, and each held frame moves the trail and
 * point-casts at the cursor. A swipeable ball on the baseball layer under the cursor is pushed
 * away from the start point, gets its hit animation and sound, and is locked against further
 * swipes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level : MonoBehaviour {
	private Vector3 startPosition;
	private Vector3 endPositon;
	public GameObject trailRederer;
	private GameObject trailClone;
	internal bool swipeOnMouseUp = true;
	public GameObject[] balls;
	public GameObject[] panelObjects;
	public GameObject[] baseBalls;
	internal List<Transform> levelPanelObjects;
	private GameObject hitObj;

	void Start () {
		GameManager.instance.isAllowBallPlus = false;
	}

	void OnEnable()	{
		levelPanelObjects = new List<Transform>();
		Transform parentPanel = transform.FindChild("PanelObjects");
		for(int i =0 ; i < parentPanel.transform.childCount; i++) {
			
			Transform defaultPosition = parentPanel.transform.GetChild(i);
			Vector3 position = defaultPosition.transform.position;
			// Index r picks both the spawned prefab and the ball stored in balls[i], so
			// panelObjects and baseBalls must line up index by index. balls needs at least as many
			// slots as there are placeholders.
			int r = Random.Range(0,panelObjects.Length);
			GameObject item = (GameObject)Instantiate(panelObjects[r], position, Quaternion.identity);
			item.transform.parent = this.transform;
			balls[i] = baseBalls[r];
			// Hiding the placeholder leaves only the spawned copy visible at its position.
			defaultPosition.gameObject.SetActive(false);
			levelPanelObjects.Add(item.transform);
		}
	}

	void Update () {
		if(! GameManager.instance.isgameOver && ! GameManager.instance.isPause) {
			DetectTouch();
		}	
	}

	private void DetectTouch () {
		if(Input.GetMouseButtonDown(0)) {
			GetStartPosition();
		} else if(Input.GetMouseButton(0)) {
			CheckForBallswipe();
		}
	}

	private void GetStartPosition() {
		startPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		trailClone = (GameObject)Instantiate(trailRederer,startPosition,Quaternion.identity);
		DoRayCast();
	}

	private void CheckForBallswipe() {
		Vector3 temp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		temp.z = -1;
		if (trailClone) {
			trailClone.transform.position = temp;
		}
		DoRayCast();
	}

	private void DoRayCast() {
		Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// A zero direction makes this a point query that returns whatever collider lies under the
		// cursor.
		RaycastHit2D hit = Physics2D.Raycast(mouseWorldPos, Vector2.zero);
		string layerName = string.Empty;
		if(hit) {
			layerName = LayerMask.LayerToName(hit.transform.gameObject.layer);
		}
		if(hit && layerName == Constants.LAYER_BASEBALL && hit.transform.GetComponent<BaseBallBase>().isAllowSwype) {
			if(hit.transform.CompareTag(Constants.TAG_BULLET)) {					
				SetBulletAnimation(hit.transform.gameObject);
			} else if(hit.transform.CompareTag(Constants.TAG_GRANADE)) {					
				StartCoroutine(SetGranadeAnimation(hit.transform.gameObject));
			} else if(hit.transform.CompareTag(Constants.TAG_FIREBALL) || hit.transform.CompareTag(Constants.TAG_LIGHT_BALL) || hit.transform.CompareTag(Constants.TAG_GLOW_BALL) || hit.transform.CompareTag(Constants.TAG_BLACK_HOLE)) {
				hit.transform.GetComponent<Animator>().SetBool("isBatted",true);					
			}					
			endPositon = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			DoSwipe(hit.transform.gameObject);
			PlayHitSound(hit.transform.tag);
			hitObj = hit.transform.gameObject;
		}
	}
	
	private void PlayHitSound(string tag) {
		if(PlayerPrefs.GetInt(Constants.PREF_SOUND_KEY) == 1) {
			if(tag == Constants.TAG_BLACK_HOLE) {
				AudioManager.instance.blackhole_hit.Play();
			} else if(tag == Constants.TAG_EARTHQUAKE) {
				AudioManager.instance.earthquake_hit.Play();
			} else if(tag == Constants.TAG_LIGHT_BALL) {
				AudioManager.instance.lightball_hit.Play();
			} else if(tag == Constants.TAG_GLOW_BALL) {
				AudioManager.instance.glowball_hit.Play();
			} else {
				AudioManager.instance.bat_hit.Play();
			}
		}
	}

	private void SetBulletAnimation(GameObject hit){
		hit.transform.GetComponent<Bullet>().isHit = true;
		hit.transform.GetComponent<BoxCollider2D>().enabled = false;
		hit.transform.GetComponent<Animator>().SetBool("isBatted",true);					
		hit.transform.GetComponent<Animator>().SetBool("isBulletFired",true);
	}

	/// <summary>
	/// PinRemoval is set 0.15 s before isBatted, so the two animator flags switch in that order.
	/// </summary>
	private IEnumerator SetGranadeAnimation(GameObject hit){
		hit.transform.GetComponent<Animator>().SetBool("PinRemoval",true);
		yield return new WaitForSeconds(0.15f);
		hit.transform.GetComponent<Animator>().SetBool("isBatted",true);
	}

	private void DoSwipe(GameObject hit){
		hit.transform.GetComponent<BaseBallBase>().isAllowSwype = false;
		endPositon = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		// The force points from the press point toward the cursor with a magnitude of 810 (375 ×
		// 1.2 × 1.8). Dragging from (0,0) to (3,4) gives direction (-0.6,-0.8) and force
		// (486,648).
		Vector3 direction = startPosition - endPositon;
		direction.Normalize ();
		
		// With no movement the direction is zero, so the push is zero and the ball becomes
		// swipeable again.
		if (direction == Vector3.zero) {
			swipeOnMouseUp = true;
			hit.transform.GetComponent<BaseBallBase>().isAllowSwype = true;
		}
		
		hit.rigidbody2D.AddForce(-direction * 375f * 1.2f * 1.8f);
	}
}
