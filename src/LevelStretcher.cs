using UnityEngine;
public class LevelStretcher : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Resizes only once at Start. Later resolution changes are not applied.
        SpawnChar.ResizeSpriteToScreen(gameObject, Camera.main, 1, 0);
    }
	
    // Update is called once per frame
    void Update () {
	}
}
