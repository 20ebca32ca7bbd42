/// <summary>
/// Purpose: Colour constants
/// </summary>

using UnityEngine;

public static class ColorConstants
{
    /// <summary>
    /// Fade targets: the In colours are fully opaque (alpha 1) and the Out colours fully
    /// transparent (alpha 0).
    /// </summary>
    public static Color WhiteFadeIn = new Color(1, 1, 1, 1);
    public static Color WhiteFadeOut = new Color(1, 1, 1, 0);
    public static Color BlackFadeIn = new Color(0, 0, 0, 1); 
    public static Color BlackFadeOut = new Color(0, 0, 0, 0);
}
