/*
 * Forwards a tap on this object to the instruction's next handler.
 */
using UnityEngine;

public class IntroNExt : MonoBehaviour
{
    public Instruction inst;
    public Transform chapterBoard;
    void OnMouseDown()
    {
        inst.OnNextClicked();
    }
}
