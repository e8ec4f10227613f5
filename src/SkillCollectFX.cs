/*
 * Skill variant of the collect effect: it initializes the target's SkillIcon with the skill, then
 * runs the base flight. Unlike the chest variant, normalizedDuration has no default here.
 */
using UnityEngine;

/// <summary>
/// View for playing SkillCollectFX.
/// </summary>
public sealed class SkillCollectFX : CollectFX
{
    public void Play(Vector3 from, Vector3 to, Skill skill, CollectFXSettings settings, float normalizedDuration)
    {
        SetupSkillIcon(skill);
        Play(from, to, settings, normalizedDuration);
    }

    private void SetupSkillIcon(Skill skill)
    {
        var skillIcon = Target.GetComponent<SkillIcon>();
        skillIcon.Initialize(skill);
    }
}
