/*
 * Aims a cannon at the mouse and draws a dotted arc showing where a shot would fly. Start builds a
 * pool of 20 point sprites with graded transparency. Each frame, Update lays the points along a
 * projectile path derived from the cannon's rotation, and while the left button is held and
 * GameManager permits it, SetRotation turns the cannon toward the cursor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Canon : MonoBehaviour
{
	public GameObject TrajectoryPointPrefeb;
	public bool isBallFired = false;

	private int numOfCircles = 20;

	private List<GameObject> trajectoryPoints = new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		// Generate the blocks to be seen during firing
		for (int i=0; i<numOfCircles; i++) {
			GameObject itemObject = (GameObject)Instantiate (TrajectoryPointPrefeb);
			itemObject.renderer.enabled = false;
			trajectoryPoints.Insert (i, itemObject);

			Color currentColor = itemObject.GetComponent<SpriteRenderer>().color;
			bool isEnd = false;
			float opacity = 0.0f;
			if (i >= 8) {
				isEnd = true;
			}

			if (!isEnd) {
				// Opacity rises then falls: i=0 gives 0.5 and i=7 gives 0.71, then i=8 drops to
				// 0.56 and i=19 reaches 0.23.
				opacity = 0.5f + i * 0.3f / 10;
			} else {
				opacity = 0.8f - i * 0.3f / 10;
			}

			currentColor.a = opacity;
			itemObject.GetComponent<SpriteRenderer>().color = currentColor;
		}
		transform.GetComponent<Animator>().SetBool("isFire",false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		foreach (GameObject obj in trajectoryPoints) {
			obj.SetActive (true);
		}
		// The three points nearest the muzzle stay hidden, so the visible arc starts a little away
		// from the cannon.
		trajectoryPoints [0].gameObject.SetActive (false);
		trajectoryPoints [1].gameObject.SetActive (false);
		trajectoryPoints [2].gameObject.SetActive (false);
		// This is the quaternion z component, not degrees; it is negative when the cannon is
		// turned clockwise.
		bool isRight = transform.localRotation.z < 0;
		setTrajectoryPoints (gameObject.transform.position, new Vector3 (Mathf.Abs(gameObject.transform.localRotation.z),12f,0), isRight);
		
		if (Input.GetMouseButton(0) && !GameManager.instance.isgameOver  && GameManager.instance.totalBalls > 0 && !GameManager.instance.isDugoutClicked && !isBallFired)
		{
			SetRotation();
		}
	}

	public void SetRotation()
	{
		if (GameManager.instance.totalPins > 0 && !isBallFired) {
			var mousePosition = Input.mousePosition;
			var screenPos = Camera.main.WorldToScreenPoint (transform.localPosition);
			var dir = new Vector2 (mousePosition.x - screenPos.x, mousePosition.y - screenPos.y);
			float rotZ = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
			// Subtracting 90 makes pointing straight up equal 0, and the clamp keeps the tilt
			// within 30 degrees either side.
			transform.eulerAngles = new Vector3 (0, 0, Mathf.Clamp (rotZ - 90, -30, 30)); 
		}
	}

	public void GenerateBall()
	{
		if (BaseBallGenerator.instance != null) {
			BaseBallGenerator.instance.GenerateBaseBall ();
		}
	}

	void OnDisable(){
		transform.eulerAngles = Vector3.zero;
		foreach (GameObject obj in trajectoryPoints) {
			if (obj == null) {
				// The loop stops at the first destroyed point, leaving any later points unchanged.
				return;
			} else {
				obj.SetActive (false);
			}
		}
	}

	private void setTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity, bool IsRight = false)
	{
		if (!IsRight) {
			pVelocity.x *= -1;
		}

		pVelocity.x *= 16;
		if (!IsRight) {
			pVelocity.y += pVelocity.x / 5;
		} else {
			// A greater tilt lowers the vertical speed: a right tilt with z=0.2 gives x=3.2 and
			// y=12-0.64=11.36.
			pVelocity.y -= pVelocity.x / 5;
		}
		float velocity = Mathf.Sqrt(pVelocity.x * pVelocity.x + pVelocity.y * pVelocity.y);
		float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));
		float fTime = 0;
		
		fTime += 0.1f;
		for (int i = 0; i < numOfCircles; i++) 
		{
			float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad); 
			float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f); 
			Vector3 pos = new Vector3(pStartPosition.x+dx, pStartPosition.y+dy, 2);
			trajectoryPoints[i].transform.position = pos;
			trajectoryPoints[i].renderer.enabled = true;
			// This turns each point to face the direction of travel at that time.
			trajectoryPoints[i].transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(pVelocity.y - Physics.gravity.magnitude * fTime, pVelocity.x) * Mathf.Rad2Deg);
			fTime += 0.1f;
		}
	}
}
