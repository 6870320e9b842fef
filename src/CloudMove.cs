/*
 * Drifts a cloud rightward at a random 0.15 to 0.35 units per second, wrapping it from x 11 back
 * to x -11.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
	public float speed;
	void Start() {
		speed = Random.Range (0.15f, 0.35f);
	}
	void Update () {
		this.transform.Translate(Vector3.right * Time.deltaTime * speed);
		if(this.transform.position.x >= 11) {
			this.transform.position = new Vector3(-11, this.transform.position.y, 0);
		}
	}
}
