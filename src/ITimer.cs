/*
 * Anything that can report its remaining time as a TimeSpan.
 */
using System;

public interface ITimer
{
    TimeSpan TimeRemaining { get; }
}
