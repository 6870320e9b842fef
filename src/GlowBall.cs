/*
 * Adds nothing to BaseBallBase and uses its launch and scoring unchanged.
 */
using UnityEngine;

public class GlowBall : BaseBallBase {
}
