/*
 * One row of a temporary-storage list, showing a skill, its localized name and a timer, plus a
 * button to take the skill. Initialize fills the row and stores the item. The take button
 * re-raises that stored item through TakeSkillButtonClicked. Tapping the skill opens its info
 * popup unless the skill is broken. Both handlers are subscribed once, in Start.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class TemporaryStorageItemView : UIAlternantBackItemView
{
    [SerializeField]
    private UILabel skillNameLabel;

    [SerializeField]
    private SkillView skillView;

    [SerializeField]
    private UIEventButton takeSkillButton;

    [SerializeField]
    private TimerView timer;

    public event Action<TemporaryItem<Skill>> TakeSkillButtonClicked;

    /// <summary>
    /// Null until Initialize runs. The container matches rows against this value when removing one.
    /// </summary>
    public TemporaryItem<Skill> AssignedTemporaryItem { get; private set; }

    private void Start()
    {
        this.takeSkillButton.Click += this.TakeSkillButton_Click;
        this.skillView.Tapped += this.SkillView_Tapped;
    }

    public void Initialize(TemporaryItem<Skill> temporaryItem)
    {
        this.skillView.Initialize(temporaryItem.Item);
        this.skillView.IsInteractive = true;

        // The timer is given the whole temporary item, not just the skill.
        this.timer.Show(temporaryItem, TimeSpanStringFormat.ShortCoupleTimeComponent);

        this.skillNameLabel.text = LocUtils.Skill.GetSkillName(temporaryItem.Item.Name);

        this.AssignedTemporaryItem = temporaryItem;
    }

    private void TakeSkillButton_Click()
    {
        this.OnTakeSkillButtonClicked(this.AssignedTemporaryItem);
    }

    private void SkillView_Tapped(Skill skill)
    {
        // Broken skills open no info popup when tapped.
        if (!skill.IsBroken)
        {
            PopupManager.ShowSkillInfo(skill);
        }            
    }

    private void OnTakeSkillButtonClicked(TemporaryItem<Skill> tempItem)
    {
        // The handler is copied to a local so that a concurrent unsubscribe cannot null it between
        // the check and the call.
        var handler = this.TakeSkillButtonClicked;
        if (handler != null)
        {
            handler(tempItem);
        }
    }
}
