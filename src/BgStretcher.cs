using UnityEngine;

public class BgStretcher : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Stretches this sprite to fill the main camera's view.
		SpawnChar.ResizeSpriteToScreen(this.gameObject,Camera.main, 1,  1); 
	}
	

}
