/*
 * Base for one-shot camera effects started with Launch and stopped with Interrupt;
 * GenerateUniqName appends a colon and the current local time in round-trip format to a pattern.
 */
using System;

public abstract class CameraEffect
{
    public abstract void Launch();

    public abstract void Interrupt();

    protected virtual string GenerateUniqName(string pattern)
    {
        var date = DateTime.Now;
        var name = string.Format(pattern + ": {0}", date.ToString("o"));
        return name;
    }
}
