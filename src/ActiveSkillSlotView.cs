/*
 * Holds a skill cell's slot index and exposes its level label.
 */
using UnityEngine;

public class ActiveSkillSlotView : UIWidgetContainer
{
    [SerializeField]
    private UILabel levelLabel;

    public int SlotIndex { get; set; }

    public UILabel LevelLabel
    {
        get { return this.levelLabel; }
    }
}
