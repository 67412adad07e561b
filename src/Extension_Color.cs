/*
 * Color helpers for UI: HSV interpolation, alpha replacement and rich-text color tags.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Extension_Color
{
    /// <summary>
    /// Hue is lerped linearly without wrap-around, so 0.9 to 0.1 at t = 0.5 gives 0.5 rather than
    /// crossing 0 (red).
    /// </summary>
    public static Color HSBLerp(this Color src, Color dst, float t)
    {
        // color to hsb
        float srcH, srcS, srcV; Color.RGBToHSV(src, out srcH, out srcS, out srcV);
        float dstH, dstS, dstV; Color.RGBToHSV(dst, out dstH, out dstS, out dstV);

        // lerp deltas
        float lerpH = Mathf.Lerp(srcH, dstH, t);
        float lerpS = Mathf.Lerp(srcS, dstS, t);
        float lerpV = Mathf.Lerp(srcV, dstV, t);

        // return lerped delta
        return Color.HSVToRGB(lerpH, lerpS, lerpV);
    }

    public static void Alpha(this Graphic graphic, float a) => graphic.color = Alpha(graphic.color, a);

    /// <summary>
    /// Color is a struct, so this changes and returns a copy, and callers must use the returned
    /// value.
    /// </summary>
    public static Color Alpha(this Color color, float a)
    {
        color.a = a;
        return color;
    }

    public static string Fill(this string text, string color) => string.Format("<color={0}>{1}</color>", color, text);
    /// <summary>
    /// Converts to #RRGGBBAA hex, so opaque red becomes #FF0000FF.
    /// </summary>
    public static string Fill(this string text, Color color) => Fill(text, "#" + ColorUtility.ToHtmlStringRGBA(color));
}
