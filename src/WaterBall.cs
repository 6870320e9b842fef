/*
 * A ball whose StopAnimation hides its sprite and disables its circle collider, so it no longer
 * shows or collides.
 */
using UnityEngine;
	
public class WaterBall : BaseBallBase {
    #region Msg
    #endregion

    #region Main Methods
    public void StopAnimation() {
        transform.GetComponent<SpriteRenderer>().enabled = false;
        transform.GetComponent<CircleCollider2D>().enabled = false;
        transform.GetComponent<CircleCollider2D>().enabled = false;
    }
    #endregion

}
