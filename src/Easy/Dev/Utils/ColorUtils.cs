/*
 * Static helpers for Unity Color: interpolation, parsing hex and packed integers, equality at
 * 8-bit precision, grayscale, saturation change and weighted blending.
 */
using UnityEngine;
using System.Globalization;

 
namespace Easy.Dev.Utils{
public class ColorUtils  {



    public static void LerpColor(Color c1, Color c2, ref Color c, float t)
    {

        c.r = Mathf.Lerp(c1.r, c2.r, t);
        c.g = Mathf.Lerp(c1.g, c2.g, t);
        c.b = Mathf.Lerp(c1.b, c2.b, t);
        c.a = Mathf.Lerp(c1.a, c2.a, t);

    }

    public static Color ParseHtml(string str)
    {
        // Expects eight hex digits RRGGBBAA with no leading '#'; shorter input makes Substring
        // throw. Example: FF800080 gives r 1, g 128/255, b 0, a 128/255.
        int r = int.Parse(str.Substring(0, 2), NumberStyles.HexNumber);
        int g = int.Parse(str.Substring(2, 2), NumberStyles.HexNumber);
        int b = int.Parse(str.Substring(4, 2), NumberStyles.HexNumber);
        int a = int.Parse(str.Substring(6, 2), NumberStyles.HexNumber);
        return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);

    }

    public static bool Same(Color c1, Color c2)
    {
        // Colors are equal when they round to the same 8-bit RGBA hex string.
        string s1 = ColorUtility.ToHtmlStringRGBA(c1);
        string s2 = ColorUtility.ToHtmlStringRGBA(c2);
        return s1 == s2;
    }


    public static bool Same1(Color c1, Color c2)
    {

        return SameColorValue(c1.r, c2.r) && SameColorValue(c1.g, c2.g) && SameColorValue(c1.b, c2.b) && SameColorValue(c1.a, c2.a);
    }

    public static int GetIntColor(float v)
    {

        // Truncates twice: v is scaled to thousandths, then to 0–255. Example: 0.5 → 500 → 127.5 →
        // 127.
        return (int)((int)(v * 1000) * 0.255f);
    }

    public static bool SameColorValue(float v1, float v2)
    {
        return GetIntColor(v1) == GetIntColor(v2);
    }

    /// <summary>
    /// Reads a packed 0xRRGGBBAA value, red in the top byte.
    /// </summary>
    public static Color Convert(uint color)
    {
        // Red
        float r = ((byte)(color >> 24)) / 255.0f;

        // Green
        float g = ((byte)(color >> 16)) / 255.0f;

        // Blue
        float b = ((byte)(color >> 8)) / 255.0f;

        // Alpha
        float a = ((byte)color) / 255.0f;

        return new Color(r, g, b, a);
    }

    /// <summary>
    /// 返回灰度颜色
    /// </summary>
    /// <param name="color"></param>
    public static Color Gray(Color color)
    {
        // Plain channel average, not a luminance weighting; alpha is kept.
        float v = (color.r + color.g + color.b) / 3.0f;
        return new Color(v, v, v, color.a);
    }

    /// <summary>
    /// Packed 0xRRGGBB; the top byte is ignored and alpha is always 1.
    /// </summary>
    public static Color ConvertInt(int color)
    {
        // Red
        float r = ((byte)(color >> 16)) / 255.0f;

        // Green
        float g = ((byte)(color >> 8)) / 255.0f;

        // Blue
        float b = ((byte)color) / 255.0f;

        return new Color(r, g, b, 1);
    }



    public static Color UpdateS(float targetS, Color color)
    {
        float h, s, v;
        Color.RGBToHSV(color, out h, out s, out v);

        // Keeps hue and value, replacing only saturation.
        Color nowColor = Color.HSVToRGB(h, targetS, v);
        return nowColor;
    }



    public static Color Blend(Color c1, Color c2, float b1, float b2)
    {
        // No normalizing or clamping: weights summing to 1 give a mix, larger sums brighten beyond
        // both inputs.
        return c1 * b1 + c2 * b2;
    }
}
}//end namespace
