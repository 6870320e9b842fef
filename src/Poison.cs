/*
 * A ball that can hide its sprite renderer. Its collider and physics are left untouched.
 */
using UnityEngine;

public class Poison : BaseBallBase {
    #region Msg
    #endregion

    #region Main Methods
    public void DiableSprite() {
        transform.GetComponent<SpriteRenderer>().enabled = false;
    }
    #endregion

}
