/*
 * Applies a skill reward: it loads the given arsenal data into the army's arsenal and updates the
 * army's temporary skill storage from the supplied items, then raises Applied. The reward value is
 * only kept by the base class.
 */
using Dranera.PocketTroopers.Common;
using System.Collections.Generic;

public sealed class ApplicableSkillReward : ApplicableReward
{
    private readonly Army army;
    private readonly ArsenalData arsenalData;
    private readonly IEnumerable<TemporaryItem<Skill>> tempSkills;

    public ApplicableSkillReward(Army army, PlayerReward rewardValue, ArsenalData arsenalData,
        IEnumerable<TemporaryItem<Skill>> tempSkills) : base(rewardValue)
    {
        this.army = army;
        this.arsenalData = arsenalData;
        this.tempSkills = tempSkills;
    }

    public override void Apply()
    {
        army.Arsenal.UpdateData(arsenalData, false);
        army.SkillTemporaryStorage.UpdateCollection(tempSkills);
        OnApplied();
    }
}
