/*
 * Counts each panel object into the game manager's ball totals at start, capping totalBalls at 56.
 */
using UnityEngine;

public class PanelObject : MonoBehaviour
{

    void Start()
    {
        GameManager.instance.totalBalls++;
        GameManager.instance.levelTotalBalls++;
        GameManager.instance.totalBalls = Mathf.Clamp(GameManager.instance.totalBalls, 0, 56);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
