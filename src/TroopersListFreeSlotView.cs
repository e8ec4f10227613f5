/*
 * A free troopers-list slot whose button click raises Selected with no arguments.
 */
using System;

public sealed class TroopersListFreeSlotView : TroopersListSlotView
{
    public event Action Selected;

    protected override void SlotButton_Click()
    {
        this.OnSelected();
    }

    private void OnSelected()
    {
        var handler = this.Selected;
        if (handler != null)
        {
            handler();
        }
    }
}
