using UnityEngine;

public class FlyingScore : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scaling runs from 0.1 s to 0.9 s, ending before the 1 s destroy.
		Invoke("ScaleScore",0.1f);
		Destroy(gameObject,1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void ScaleScore() {
		iTween.ScaleTo(gameObject,new Vector3(4.5f,4.5f,0),0.8f);
	}
}
