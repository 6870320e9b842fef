/*
 * Lets the player draw one rope at a time once the cannon has fired: a press spawns the rope
 * prefab at the pointer, and holding stretches it from the press point to the pointer. Input is
 * skipped while paused or while the dugout flag is 1, and a new press replaces the old rope.
 */
using UnityEngine;

public class RopeSystem : MonoBehaviour {

    private Vector3 start, end;
    public GameObject ropePrefab;
    private Rope lastRope;
    DugOut _dugOut;
    public Canon c;

    public DugOut dugOut
    {
        get { 
            if(_dugOut == null)
            {
                _dugOut = GameObject.FindObjectOfType<DugOut>();
            }
            return _dugOut;
        }
       
    }
	
    public void DeleteRopes()
    {
        if(lastRope)
        {
            GameObject obj = lastRope.gameObject;
            lastRope = null;
            Object.Destroy(obj);
        }
    }
    void Update() {

        if(dugOut.flag == 1 || GameManager.instance.isPause)
        {
            return;
            
        }
        if (Input.GetMouseButtonDown(0) && c.isBallFired)
        {
            start = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A press at or below y = -2.65 spawns no rope.
            if (start.y <= -2.65)
            {
                return;
            }
            start.z = 0;
            
            if (lastRope != null)
            {
                Destroy(lastRope.gameObject);
            }

            GameObject rope = Instantiate(ropePrefab, start, Quaternion.identity) as GameObject;
            lastRope = rope.GetComponent<Rope>();
        }

        if (Input.GetMouseButton(0) && c.isBallFired)
        {
            end = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            end.z = 0;

            // Dragging farther than 3 units from the press point leaves the rope at its last set
            // length.
            if (Vector3.Distance(start, end) <= 3)
            {
                if (lastRope != null)
                {
                    lastRope.Set(start, end);
                }
            }
        }
    }
}
