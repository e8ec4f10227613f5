using System;
using System.Collections.Generic;

/// <summary>
/// Texts of time spans for timers and durations. A negative span is shown as zero.
/// </summary>
public static class TimeSpanExtensions
{
    /// <summary>
    /// Gets the two greatest components of the span, e.g. "1d 5h", "2h 15m", "4m 05s".
    /// </summary>
    /// <param name="timeSpan">The span.</param>
    /// <param name="omitZeroComponent">Whether a zero second component is left out (e.g. "1d").</param>
    /// <returns>The text of the span.</returns>
    public static string ToShortCoupleTimeComonentString(this TimeSpan timeSpan, bool omitZeroComponent = false)
    {
        var components = GetComponents(timeSpan);
        var first = components[0];
        if (components.Count == 1)
        {
            return first.Value + first.ShortName;
        }

        var second = components[1];
        if (omitZeroComponent && second.Value == 0)
        {
            return first.Value + first.ShortName;
        }

        return string.Format("{0}{1} {2:00}{3}", first.Value, first.ShortName, second.Value, second.ShortName);
    }

    /// <summary>
    /// Gets the span as a count of its greatest component, e.g. "3d", "5h".
    /// </summary>
    public static string ToShortSingleTimeComponentString(this TimeSpan timeSpan)
    {
        var first = GetComponents(timeSpan)[0];
        return first.Value + first.ShortName;
    }

    /// <summary>
    /// Gets the span as a count of its greatest component in words, e.g. "3 days", "1 hour".
    /// </summary>
    public static string ToLongSingleTimeComponentString(this TimeSpan timeSpan)
    {
        var first = GetComponents(timeSpan)[0];
        return string.Format("{0} {1}{2}", first.Value, first.LongName, first.Value == 1 ? string.Empty : "s");
    }

    /// <summary>
    /// Gets the components from the greatest non-zero one (days, hours, minutes, seconds) down
    /// to seconds; a zero span gives seconds only.
    /// </summary>
    private static List<TimeComponent> GetComponents(TimeSpan timeSpan)
    {
        if (timeSpan < TimeSpan.Zero)
        {
            timeSpan = TimeSpan.Zero;
        }

        var all = new[]
        {
            new TimeComponent((int)timeSpan.TotalDays, "d", "day"),
            new TimeComponent(timeSpan.Hours, "h", "hour"),
            new TimeComponent(timeSpan.Minutes, "m", "minute"),
            new TimeComponent(timeSpan.Seconds, "s", "second")
        };

        var components = new List<TimeComponent>();
        foreach (var component in all)
        {
            if (components.Count > 0 || component.Value > 0)
            {
                components.Add(component);
            }
        }

        if (components.Count == 0)
        {
            components.Add(all[all.Length - 1]);
        }

        return components;
    }

    private struct TimeComponent
    {
        public TimeComponent(int value, string shortName, string longName)
            : this()
        {
            Value = value;
            ShortName = shortName;
            LongName = longName;
        }

        public int Value { get; private set; }

        public string ShortName { get; private set; }

        public string LongName { get; private set; }
    }
}
