/*
 * Disables the grid anchor component two seconds after Start, through a by-name Invoke.
 */
using UnityEngine;

public class Root : MonoBehaviour {

	public UIAnchor gridAnchor;

    // Use this for initialization
    void Start () {

        Invoke("EnableRoot", 2f);

    }
	
    void DisableRoot()
    {
    }

    void EnableRoot()
    {
        gridAnchor.enabled = false; 
    }
}
