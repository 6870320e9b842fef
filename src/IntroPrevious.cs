/*
 * Forwards a tap on this object to the instruction's previous handler.
 */
using UnityEngine;

public class IntroPrevious : MonoBehaviour
{
    public Instruction inst;
    public Transform chapterBoard;

    void OnMouseDown()
    {
        inst.OnPreviousClicked();
    }
}
