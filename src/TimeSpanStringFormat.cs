/// <summary>
/// Ways to write a span of time on a timer.
/// </summary>
public enum TimeSpanStringFormat
{
    /// <summary>
    /// The two largest components of the span, for example "2h 15m" or "4m 30s".
    /// </summary>
    ShortCoupleTimeComponent
}
