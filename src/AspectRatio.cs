/// <summary>
/// Attach to any object so you can grab its aspect ratio without math.
/// </summary>

using System;
using UnityEngine;

/// <summary>
/// Aspect ratio is how wide the display is compared to its height.
/// </summary>

public class AspectRatio : MonoBehaviour
{
    /// <summary>
    /// Get's the smallest interger/integer ratio with an epsilon. (I chose two decimal places because its unlikely
    /// there will be any resolutions that have more than 2 the same decimal with another's aspect ratio)
    /// </summary>
    /// <param name="x">int: x is the horizontal resolution</param>
    /// <param name="y">int: y is the vertical resolution</param>
    /// <returns>Vector2: x is x/gcd and y is y/gcd</returns>
    public static UnityEngine.Vector2 GetAspectRatio(int x, int y)
    {
        // Example: 1920x1080 gives about 1.7778. Factors 1 to 8 round to non-integers, and 9 gives
        // 16.00, so the result is (16, 9).
        float aspectRatioFloat = (float) x/(float) y;

        int factor = 0;

        // y must be non-zero. With an infinite or NaN ratio, no factor matches and the loop never
        // ends.
        while (true)
        {
            factor++;

            // Matching at two decimals is the tolerance. For example, 1024x768 gives 1.3333 × 3 =
            // 4.00, which returns (4, 3).
            if (Math.Round(aspectRatioFloat*factor, 2) == Mathf.RoundToInt(aspectRatioFloat*factor)) break;
        }

        return new Vector2((float) Math.Round(aspectRatioFloat*factor, 2), factor);
    }

    /// <summary>
    /// Get's the smallest interger/integer ratio with an epsilon. (I chose two decimal places because its unlikely
    /// there will be any resolutions that have more than 2 the same decimal with another's aspect ratio)
    /// </summary>
    /// <param name="xy">Vector2: x is the horizontal and y the vertical resolution</param>
    /// <returns>Vector2: x is x/gcd and y is y/gcd</returns>
    public static UnityEngine.Vector2 GetAspectRatio(Vector2 xy)
    {
        // Same search as the int overload, on float resolution values. xy.y must be non-zero.
        float aspectRatioFloat = xy.x/xy.y;

        int factor = 0;

        while (true)
        {
            factor++;

            if (Math.Round(aspectRatioFloat*factor, 2) == Mathf.RoundToInt(aspectRatioFloat*factor)) break;
        }

        return new Vector2((float) Math.Round(aspectRatioFloat*factor, 2), factor);
    }

    /// <summary>
    /// Get's the smallest interger/integer ratio with an epsilon. (I chose two decimal places because its unlikely
    /// there will be any resolutions that have more than 2 the same decimal with another's aspect ratio)
    /// </summary>
    /// <param name="x">int: x is the horizontal resolution</param>
    /// <param name="y">int: y is the vertical resolution</param>
    /// <param name="debug">bool: debug flag</param>
    /// <returns>Vector2: x is x/gcd and y is y/gcd</returns>
    public static UnityEngine.Vector2 GetAspectRatio(int x, int y, bool debug)
    {
        // Same result as the two-argument int overload, with optional logging.
        float aspectRatioFloat = (float) x/(float) y;

        int factor = 0;

        while (true)
        {
            factor++;

            if (Math.Round(aspectRatioFloat*factor, 2) == Mathf.RoundToInt(aspectRatioFloat*factor)) break;
        }

        // The log shows the unrounded product. The returned x is rounded to two decimals.
        if (debug)
            Debug.Log("Aspect ratio is " + aspectRatioFloat*factor + ":" + factor + " (Resolution: " + x + "x" + y + ")");

        return new Vector2((float) Math.Round(aspectRatioFloat*factor, 2), factor);
    }

    /// <summary>
    /// Get's the smallest interger/integer ratio with an epsilon. (I chose two decimal places because its unlikely
    /// there will be any resolutions that have more than 2 the same decimal with another's aspect ratio)
    /// </summary>
    /// <param name="xy">Vector2: x is the horizontal and y the vertical resolution</param>
    /// <param name="debug">bool: debug flag</param>
    /// <returns>Vector2: x is x/gcd and y is y/gcd</returns>
    public static UnityEngine.Vector2 GetAspectRatio(Vector2 xy, bool debug)
    {
        // Same result as the single Vector2 overload, with optional logging. xy.y must be
        // non-zero.
        float aspectRatioFloat = xy.x/xy.y;

        int factor = 0;

        while (true)
        {
            factor++;

            if (Math.Round(aspectRatioFloat*factor, 2) == Mathf.RoundToInt(aspectRatioFloat*factor)) break;
        }

        if (debug)
            Debug.Log("Aspect ratio is " + aspectRatioFloat*factor + ":" + factor + " (Resolution: " + xy.x + "x" + xy.y + ")");

        return new Vector2((float) Math.Round(aspectRatioFloat*factor, 2), factor);
    }
}
