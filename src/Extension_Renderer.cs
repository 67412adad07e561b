using UnityEngine;

public static class Extension_Renderer
{
    /// <summary>
    /// Sets the alpha at once; not a tween.
    /// </summary>
    public static void Fade(this SpriteRenderer renderer, float alpha) => renderer.color = renderer.color.Alpha(alpha);
}
