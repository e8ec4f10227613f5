using System;

public interface IExecutable
{
    /// <summary>
    /// Occurs when executable action is fnished.
    /// </summary>
    event Action Finished;

    bool IsQuick { get; }

    /// <summary>
    /// Writable, so a caller can attach its own label to the action.
    /// </summary>
    string DebugInfo { get; set; }

    /// <summary>
    /// Executes the executable action.
    /// </summary>
    void Execute();
}
