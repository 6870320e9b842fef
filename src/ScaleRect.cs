/*
 * Maps a rectangle given in a 1024 by 768 layout onto the current screen; on a 2048 by 1536
 * screen, x = 100 becomes 200.
 */
using UnityEngine;

public class ScaleRect : MonoBehaviour
{

    public static float customWidth = 1024f;
    public static float customHeight = 768f;
    public static Rect returnRect;
	
    

    public static Rect scaledRect(float x, float y, float width, float height)
    {
        x = x * Screen.width / customWidth;
        y = y * Screen.height / customHeight;
        width = width * Screen.width / customWidth;
        height = height * Screen.height / customHeight;

        returnRect = new Rect(x, y, width, height);

        return returnRect;
    }

}
