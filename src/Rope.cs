/*
 * Draws a sagging line between two points and, when struck by anything but a pin, droops briefly
 * and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Rope : MonoBehaviour 
{
	private LineRenderer line;
	private Vector3 left;
	private Vector3 right;
	private Vector3 mid;
	// Use this for initialization
	void Awake () 
	{
		line = GetComponent<LineRenderer>();
	}

	/// <summary>
	/// Pins only switch off collision with this rope; anything else starts the bend.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Pin")
		{
			Physics2D.IgnoreCollision(col.collider, collider2D);
		}
		else
		{
			StartCoroutine(Bend());
		}
	}

	/// <summary>
	/// Relies on Set having stored left, mid and right; it lowers the inner three points and leaves
	/// both ends fixed.
	/// </summary>
	IEnumerator Bend () 
	{
		Vector3 l = left;
		Vector3 m = mid;
		Vector3 r = right;

		l.y -= 0.1f;
		r.y -= 0.1f;
		m.y -= 0.15f;

		line.SetPosition (1, l);
		line.SetPosition (2, m);
		line.SetPosition (3, r);

		yield return new WaitForSeconds (1.0f);
		Destroy(gameObject);
	}

	/// <summary>
	/// Fills five line points: start, a quarter point, the midpoint, a three-quarter point, end.
	/// For start (0,0) and end (4,2): mid (2,1), left (1,0.5), right (3,1.5), and rotation about
	/// 26.6 degrees.
	/// </summary>
	public void Set (Vector3 start, Vector3 end)
	{
		Vector3 m = new Vector3 (0.0f, 0.0f, 0.0f);
		start.z = -1.0f;
		end.z = -1.0f;

		m.x = (start.x + end.x) / 2.0f;
		m.y = (start.y + end.y) / 2.0f;
		m.z = -1.0f;

		transform.position = m;

		Vector3 l = m;
		l.x = (start.x + m.x) / 2.0f;
		l.y = (start.y + m.y) / 2.0f;
		l.z = -1.0f;

		Vector3 r = m;
		r.x = (end.x + m.x) / 2.0f;
		r.y = (end.y + m.y) / 2.0f;
		r.z = -1.0f;
		
		line.SetPosition (0, start);
		line.SetPosition (4, end);

		left = l;
		mid = m;
		right = r;

		line.SetPosition (1, l);
		line.SetPosition (2, m);
		line.SetPosition (3, r);

		float distance = Vector3.Distance (start, end);
		Vector3 localscale = transform.localScale;
		localscale.x = distance * Camera.main.aspect * 3.5f;
		localscale.y = 1.0f;
		localscale.z = 1.0f;

		transform.localScale = localscale;

		Vector3 dif = end - start;
		float rotation = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis (rotation, Vector3.forward);
	}
}
