using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Text with {key} placeholders. Parameters are read when the text is built, so the same instance
/// shows current values each time it is converted.
/// </summary>
public class TransString
{
    private static readonly Regex ParamRegex = new Regex(@"\{(?<key>[^{}]+)\}");

    private readonly string template;
    private readonly Dictionary<string, Func<object>> parameters = new Dictionary<string, Func<object>>();

    public TransString(string template)
    {
        this.template = template;
    }

    /// <summary>
    /// Adding the same key again replaces its getter.
    /// </summary>
    public void AddParam(string key, Func<object> getter)
    {
        parameters[key] = getter;
    }

    public override string ToString()
    {
        if (template == null) return string.Empty;

        // Placeholders without a parameter are left as they are.
        return ParamRegex.Replace(template, match =>
        {
            Func<object> getter;
            if (!parameters.TryGetValue(match.Groups["key"].Value, out getter))
            {
                return match.Value;
            }
            return Format(getter());
        });
    }

    private static string Format(object value)
    {
        if (value == null) return string.Empty;
        // Floats show at most two decimals, e.g. 0.15f * 100 reads "15".
        if (value is float) return ((float) value).ToString("0.##");
        if (value is double) return ((double) value).ToString("0.##");
        return value.ToString();
    }

    public static implicit operator string(TransString transString)
    {
        // ReferenceEquals: == here would pick string equality and convert again.
        return ReferenceEquals(transString, null) ? null : transString.ToString();
    }
}
