/*
 * Plays one skill-collect effect per rewarded skill, taking its start position and duration from
 * the matching setting. Every setting is cast to SkillCollectVisualizationSettings, so any entry
 * of another type throws InvalidCastException during matching. Nothing plays when the FX system
 * converts to false, when no settings are given, or when the skill list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

public sealed class SkillsRewardCollectVisualization : LazyPersistentSingleton<SkillsRewardCollectVisualization>
{
    private SkillCollectFXSystem SkillsCollectFXSystem
    {
        get { return Singleton<SkillCollectFXSystem>.Instance; }
    }

    public void VisualizeCollect(IList<Skill> skills, IList<RewardComponentFxVisualizationSettings> skillsCollectVisualizationSettings)
    {
        if (CanVisualize(skillsCollectVisualizationSettings))
        {
            for (int i = 0; i < skills.Count; i++)
            {
                Skill skill = skills[i];
                RewardComponentFxVisualizationSettings visualizationSettings = GetSkillCollectVisualizationSettings(skillsCollectVisualizationSettings, skill);

                SkillsCollectFXSystem.Play(visualizationSettings.FxStartPosition, skill, visualizationSettings.FxNormalizedDuration);
            }
        }
    }

    private bool CanVisualize(IList<RewardComponentFxVisualizationSettings> skillsCollectVisualizationSettings)
    {
        return SkillsCollectFXSystem && skillsCollectVisualizationSettings.Count > 0;
    }

    /// <summary>
    /// Lookup order: an icon for a known skill with the same Name, then the first unknown-skill
    /// icon, then the first entry. With icons [Medic, Unknown], a Sniper skill gets the Unknown
    /// entry. First() cannot fail because CanVisualize requires at least one setting.
    /// </summary>
    private RewardComponentFxVisualizationSettings GetSkillCollectVisualizationSettings(IList<RewardComponentFxVisualizationSettings> skillsCollectVisualizationSettings, Skill skill)
    {
        RewardComponentFxVisualizationSettings collectFxSettings = skillsCollectVisualizationSettings.FirstOrDefault(settings =>
        {
            var skillSettings = (SkillCollectVisualizationSettings)settings;
            // The && short-circuit means Skill is never read on icons marked unknown.
            return skillSettings.SkillIcon.IsUnknownSkill == false && skillSettings.SkillIcon.Skill.Name == skill.Name;
        });

        if (collectFxSettings != null)
        {
            return collectFxSettings;
        }

        collectFxSettings = skillsCollectVisualizationSettings.FirstOrDefault(settings => ((SkillCollectVisualizationSettings)settings).SkillIcon.IsUnknownSkill);
        if (collectFxSettings != null)
        {
            return collectFxSettings;
        }

        collectFxSettings = skillsCollectVisualizationSettings.First();
        return collectFxSettings;
    }
}
