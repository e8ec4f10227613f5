using System;

/// <summary>
/// What a timer view writes for a countdown: the time left in the given format, placed into a
/// text, or a text of its own once the time is over.
/// </summary>
public class TimerDrawInfo : ITimerDrawInfo
{
    private const string TimePlaceholder = "{0}";

    private readonly ITimer timer;
    private readonly TimeSpanStringFormat format;
    private readonly string textFormat;
    private readonly string timeOverText;
    private string lastText;

    /// <summary>
    /// Initializes the draw info that writes the time left alone.
    /// </summary>
    /// <param name="timer">The countdown.</param>
    /// <param name="format">The way the time is written.</param>
    public TimerDrawInfo(ITimer timer, TimeSpanStringFormat format)
        : this(timer, format, TimePlaceholder, null)
    {
    }

    /// <summary>
    /// Initializes the draw info that places the time left into a text.
    /// </summary>
    /// <param name="timer">The countdown.</param>
    /// <param name="format">The way the time is written.</param>
    /// <param name="textFormat">The text with a {0} placeholder for the time; a text without it gets the time after it.</param>
    public TimerDrawInfo(ITimer timer, TimeSpanStringFormat format, string textFormat)
        : this(timer, format, textFormat, null)
    {
    }

    /// <summary>
    /// Initializes the draw info that places the time left into a text and shows another text
    /// once the time is over.
    /// </summary>
    /// <param name="timer">The countdown.</param>
    /// <param name="format">The way the time is written.</param>
    /// <param name="textFormat">The text with a {0} placeholder for the time; a text without it gets the time after it.</param>
    /// <param name="timeOverText">The text once the time is over; null keeps the text with a zero time.</param>
    public TimerDrawInfo(ITimer timer, TimeSpanStringFormat format, string textFormat, string timeOverText)
    {
        if (timer == null)
        {
            throw new ArgumentNullException("timer");
        }

        this.timer = timer;
        this.format = format;
        this.textFormat = string.IsNullOrEmpty(textFormat) ? TimePlaceholder : textFormat;
        this.timeOverText = timeOverText;
    }

    /// <summary>
    /// Gets a value indicating whether the text differs from the one read last time; reading it
    /// takes the current text as read.
    /// </summary>
    public bool IsTextChanged
    {
        get
        {
            string text = this.TimerText;
            bool isChanged = text != this.lastText;
            this.lastText = text;
            return isChanged;
        }
    }

    /// <summary>
    /// Gets the text to show now.
    /// </summary>
    public virtual string TimerText
    {
        get
        {
            TimeSpan remaining = this.TimerRemainingTime;
            if (remaining <= TimeSpan.Zero && this.timeOverText != null)
            {
                return this.timeOverText;
            }

            string time = FormatTime(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero, this.format);
            if (!this.textFormat.Contains(TimePlaceholder))
            {
                return this.textFormat + " " + time;
            }

            return string.Format(this.textFormat, time);
        }
    }

    /// <summary>
    /// Gets the time left of the countdown.
    /// </summary>
    public TimeSpan TimerRemainingTime
    {
        get { return this.timer.TimeRemaining; }
    }

    /// <summary>
    /// Gets the countdown.
    /// </summary>
    protected ITimer Timer
    {
        get { return this.timer; }
    }

    private static string FormatTime(TimeSpan time, TimeSpanStringFormat format)
    {
        switch (format)
        {
            case TimeSpanStringFormat.ShortCoupleTimeComponent:
                return time.ToShortCoupleTimeComonentString();
            default:
                throw new ArgumentOutOfRangeException("format", format, "Unknown time format.");
        }
    }
}
