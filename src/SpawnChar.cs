/*
 * Provides a static helper that scales a sprite to span a fraction of an orthographic camera's
 * view.
 */
using UnityEngine;



public class SpawnChar : MonoBehaviour
{

    public enum ScreenEdge
    {
        LEFT = 0,
        RIGHT = 1,
        TOP = 2,
        BOTTOM = 3
    }

    public ScreenEdge screenEdge;
    public float yOffset;
    public float xOffset;
    int direction;

    public static void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
    {
        SpriteRenderer sr = theSprite.GetComponent<SpriteRenderer>();

        theSprite.transform.localScale = new Vector3(1, 1, 1);

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        // The visible height in world units is twice the orthographic size, and the width follows
        // the screen's aspect ratio. Size 5 at 1920 by 1080 gives 10 by about 17.78, so a sprite 4
        // units wide with fitToScreenWidth 2 gets an x scale of about 2.22, half the screen width.
        // Passing 0 leaves that axis at scale 1.
        float worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        if (fitToScreenWidth != 0)
        {
            theSprite.transform.localScale = new Vector2(worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y);
        }
        if (fitToScreenHeight != 0)
        {
            theSprite.transform.localScale = new Vector2(theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight);
        }
    }
}
