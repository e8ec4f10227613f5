using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Formats numbers with a group delimiter between digit groups (e.g. 1,234,567) and a chosen
/// decimal delimiter.
/// </summary>
public static class FormatNumberWithDelimiters
{
    /// <summary>
    /// Formats an integer with a delimiter between digit groups.
    /// </summary>
    /// <param name="value">The number.</param>
    /// <param name="groupDelimiter">Delimiter between digit groups.</param>
    /// <param name="groupSize">Number of digits in a group.</param>
    /// <returns>The formatted number, e.g. "1,234,567".</returns>
    public static string GetFormatedLongInteger(this long value, char groupDelimiter, int groupSize = 3)
    {
        var digits = Math.Abs((decimal)value).ToString(CultureInfo.InvariantCulture);
        var result = GroupDigits(digits, groupDelimiter, groupSize);
        return value < 0 ? "-" + result : result;
    }

    /// <summary>
    /// Formats an integer with a delimiter between digit groups.
    /// </summary>
    /// <param name="value">The number.</param>
    /// <param name="groupDelimiter">Delimiter between digit groups.</param>
    /// <param name="groupSize">Number of digits in a group.</param>
    /// <returns>The formatted number, e.g. "1,234,567".</returns>
    public static string GetFormatedLongInteger(this int value, char groupDelimiter, int groupSize = 3)
    {
        return GetFormatedLongInteger((long)value, groupDelimiter, groupSize);
    }

    /// <summary>
    /// Formats a number with a delimiter between the digit groups of its integer part and at most
    /// the given number of decimals; trailing zero decimals are left out (e.g. 1234.5 gives
    /// "1,234.5", 1000 gives "1,000").
    /// </summary>
    /// <param name="value">The number.</param>
    /// <param name="groupDelimiter">Delimiter between digit groups.</param>
    /// <param name="decimalDelimiter">Delimiter between the integer part and the decimals.</param>
    /// <param name="groupSize">Number of digits in a group.</param>
    /// <param name="decimals">Greatest number of decimals.</param>
    /// <returns>The formatted number.</returns>
    public static string GetFormatedDouble(double value, char groupDelimiter, char decimalDelimiter, int groupSize, int decimals)
    {
        var rounded = Math.Round(Math.Abs(value), Math.Max(decimals, 0), MidpointRounding.AwayFromZero);
        var text = rounded.ToString("0." + new string('#', Math.Max(decimals, 0)), CultureInfo.InvariantCulture);
        var parts = text.Split('.');
        var result = GroupDigits(parts[0], groupDelimiter, groupSize);
        if (parts.Length > 1)
        {
            result += decimalDelimiter + parts[1];
        }

        return value < 0 && rounded > 0 ? "-" + result : result;
    }

    private static string GroupDigits(string digits, char groupDelimiter, int groupSize)
    {
        if (groupSize <= 0)
        {
            return digits;
        }

        var builder = new StringBuilder();
        for (var i = 0; i < digits.Length; i++)
        {
            if (i > 0 && (digits.Length - i) % groupSize == 0)
            {
                builder.Append(groupDelimiter);
            }

            builder.Append(digits[i]);
        }

        return builder.ToString();
    }
}
