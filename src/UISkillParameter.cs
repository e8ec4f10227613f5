/*
 * A row showing a named skill parameter with a cell progress bar. Setup sets the name, the bar and
 * the type, while UpdateProgress changes only the bar.
 */
using UnityEngine;

public sealed class UISkillParameter : MonoBehaviour    
{
    public enum SkillParameterType
    {
        Damage,
        Range,
        Accuracy,
        Ammo
    }

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UICellProgressBar parameterProgress;

    /// <summary>
    /// Set only by Setup and readable by other code; UpdateProgress leaves it unchanged.
    /// </summary>
    public SkillParameterType ParameterType { get; private set; }

    public void Setup(string name, int actual, int max, int total, SkillParameterType type)
    {
        nameLabel.text = name;
        parameterProgress.Set(actual, max, total);
        ParameterType = type;
    }

    public void UpdateProgress(int actual, int max, int total)
    {
        parameterProgress.Set(actual, max, total);
    }
}
