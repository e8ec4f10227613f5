/// <summary>
/// Forms of a time span as text: the two greatest components ("2h 15m"), the greatest component
/// ("3d"), or the greatest component in words ("3 days").
/// </summary>
public enum TimeSpanStringFormat
{
    ShortCoupleTimeComponent,
    ShortSingleTimeComponent,
    LongSingleTimeComponent
}
