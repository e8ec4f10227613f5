/*
 * A locked troopers-list slot that shows the level in HQLevelRequired in its label and raises
 * Selected when clicked.
 */
using System;
using UnityEngine;

public sealed class TroopersListLockedSlotView : TroopersListSlotView
{
    [SerializeField]
    private UILabel hqLevelRequiredLabel;

    private int hqLevelRequired;

    public event Action Selected;

    public int HQLevelRequired
    {
        get
        {
            return this.hqLevelRequired;
        }
        set
        {
            this.hqLevelRequired = value;
            // Each assignment rewrites the label, with the value placed in the {0} of the
            // translated format.
            this.hqLevelRequiredLabel.text = Loc.GetFormatedTranslation("TroopersListScreen", "Barracks lvl {0}", value);
        }
    }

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
