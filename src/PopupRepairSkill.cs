using System;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Represents the pop-up window for interaction with the broken skill.
/// </summary>
public sealed class PopupRepairSkill : Popup
{
    [SerializeField]
    private SkillRepairPresenter presenter;

    /// <summary>
    /// Represents the change of the skill in the slot, invoked when the skill got successfully repaired.
    /// </summary>
    private Action<SkillSlot> onSkillRepaired;

    protected override void Awake()
    {
        base.Awake();
        presenter.SkillRepaired += Presenter_SkillRepaired;
    }

    /// <summary>
    /// Customizes the pop-up content.
    /// </summary>
    /// <param name="skillsCollection">The facade object providing access to the player's skills collections.</param>
    /// <param name="skill">The broken skill to repair.</param>
    /// <param name="onSkillRepaired">Represents the change of the skill in the slot, invoked when the skill got successfully repaired.</param>
    /// <param name="adsRepairAvailable">Indicates whether it is possible to use ads-repair.</param>
    public void Setup(SkillsCollectionsFacade skillsCollection, BrokenSkill skill, Action<SkillSlot> onSkillRepaired, bool adsRepairAvailable)
    {
        this.onSkillRepaired = onSkillRepaired;
        presenter.Setup(skillsCollection, skill, adsRepairAvailable);
    }

    public override void Hide()
    {
        base.Hide();
        presenter.Clean();
    }

    /// <summary>
    /// The pop-up hides first, and the callback runs afterwards with the repaired slot.
    /// </summary>
    private void Presenter_SkillRepaired(SkillSlot skillSlot)
    {
        Hide();

        if (this.onSkillRepaired != null)
        {
            this.onSkillRepaired(skillSlot);
            // Cleared after the call, so a repeated repaired event does not invoke the callback
            // again.
            this.onSkillRepaired = null;
        }
    }
}
