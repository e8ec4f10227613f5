using UnityEngine;

/// <summary>
/// Настройки слота умений (Префабы, анимации и т.д.).
/// </summary>
public sealed class SkillSlotSettings : ScriptableObject
{
    [SerializeField]
    private SkillView skillTemplate;

    [SerializeField]
    private GameObject skillMergeFX;

    /// <summary>
    /// The prefab that arsenal slots create for their skill views.
    /// </summary>
    public SkillView SkillTemplate
    {
        get { return skillTemplate; }
    }

    public GameObject SkillMergeFX
    {
        get { return skillMergeFX; }
    }
}
