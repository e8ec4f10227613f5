using System;

/// <summary>
/// UI control events: Pressed and Hover each pass a bool, and Click passes nothing.
/// </summary>
public interface IUIEventControl
{
    event Action<bool> Pressed;
    event Action<bool> Hover;
    event Action Click;
}
