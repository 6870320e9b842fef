// Stand-in for the 2D Toolkit plug-in's tk2dTextMesh: the text only, nothing is drawn; not 2D
// Toolkit's code.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}
