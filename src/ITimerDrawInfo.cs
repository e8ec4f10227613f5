/*
 * Timer display data: text, remaining time, and a flag marking the text as changed.
 */
using System;

public interface ITimerDrawInfo
{
    bool IsTextChanged { get; }

    string TimerText { get; }
    TimeSpan TimerRemainingTime { get; }
}
