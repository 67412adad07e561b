using System.Globalization;

public static class Extension_String
{
    // Data text always uses '.' for decimals, whatever the device language.
    public static int ToInt(this string str) => int.Parse(str, CultureInfo.InvariantCulture);

    public static float ToFloat(this string str) => float.Parse(str, CultureInfo.InvariantCulture);
}
