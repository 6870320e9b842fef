// Stand-in for the NGUI plug-in's UIAnchor, UIScrollView, UI2DSprite and UIStretch: only the state
// the game's scripts touch, not NGUI's code.
using UnityEngine;

/// <summary>Only `enabled` is used.</summary>
public class UIAnchor : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
    Vector3 wokeAt;
    bool woke;

    void Awake()
    {
        wokeAt = transform.localPosition;
        woke = true;
    }

    /// <summary>Back to the localPosition it had when it woke.</summary>
    public void ResetPosition()
    {
        if (woke) transform.localPosition = wokeAt;
    }
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = new Vector2(1, 1);
}
