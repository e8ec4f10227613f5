/*
 * Effect settings for one skill reward, always tagged as the Skills component, carrying the
 * SkillIcon used to pick a start position.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class SkillCollectVisualizationSettings : RewardComponentFxVisualizationSettings
{
    public SkillCollectVisualizationSettings(SkillIcon skillIcon, Vector3 fxStartPosition, float fxNormalizedDuration = 1)
        : base(fxStartPosition, PlayerRewardComponent.Skills, fxNormalizedDuration)
    {
        SkillIcon = skillIcon;
    }

    public SkillIcon SkillIcon { get; private set; }
}
