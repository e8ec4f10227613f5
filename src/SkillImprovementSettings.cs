/*
 * An asset holding locked and unlocked color pairs for an improvement's upgrade label, name and
 * description, read by the improvement views. Every color stays white until set in the inspector.
 */
using UnityEngine;

public class SkillImprovementSettings : ScriptableObject
{
    /// <summary>
    /// UnlockedColor and LockedColor are applied to the upgrade label by
    /// UISkillImprovementCompleteView.
    /// </summary>
    [SerializeField]
    private Color unlockedColor = Color.white;

    [SerializeField]
    private Color lockedColor = Color.white;

    [SerializeField]
    private Color unlockedNameColor = Color.white;

    [SerializeField]
    private Color lockedNameColor = Color.white;

    [SerializeField]
    private Color unlockedDescriptionColor = Color.white;

    [SerializeField]
    private Color lockedDescriptionColor = Color.white;

    public Color UnlockedColor
    {
        get { return unlockedColor; }
    }

    public Color LockedColor
    {
        get { return lockedColor; }
    }

    public Color UnlockedNameColor
    {
        get { return unlockedNameColor; }
    }

    public Color LockedNameColor
    {
        get { return lockedNameColor; }
    }

    public Color UnlockedDescriptionColor
    {
        get { return unlockedDescriptionColor; }
    }

    public Color LockedDescriptionColor
    {
        get { return lockedDescriptionColor; }
    }
}
