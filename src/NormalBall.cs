/*
 * A ball whose only addition swaps its sprite to deadSprite, leaving launch and scoring to
 * BaseBallBase.
 */
using UnityEngine;

public class NormalBall : BaseBallBase {

	#region Variables
	
    public Sprite deadSprite;
	
	#endregion
	

    #region Msg
    #endregion

    #region Main Methods

    //-------------------------------------------------------------------------------
    public void SetDeadSprite() {
        transform.GetComponent<SpriteRenderer>().sprite = deadSprite;
    }
    #endregion
}
