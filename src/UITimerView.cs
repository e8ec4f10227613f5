using UnityEngine;

/// <summary>
/// Timer view of the interface whose countdown can be moved to another label, for example from a
/// description to a lock sign.
/// </summary>
public class UITimerView : TimerView
{
    /// <summary>
    /// Writes the countdown into the label from now on; the previous label keeps its last text
    /// until its owner changes it.
    /// </summary>
    /// <param name="label">The label to write into.</param>
    public void SetLabelToDisplay(UILabel label)
    {
        this.TimerLabel = label;
        this.Redraw(true);
    }
}
