using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

/// <summary>
/// Skill improvements view.
/// </summary>
public sealed class SkillImprovementsView : MonoBehaviour
{
    /// <summary>
    /// Pull of <see cref="Table"/> items.
    /// </summary>
    [SerializeField]
    private UISkillImprovementView[] skillImprovementViews;

    /// <summary>
    /// Config based information about skill improvement.
    /// </summary>
    private IList<SkillImprovementConfig> improvementsConfigs;

    /// <summary>
    /// Active views in config order, so entry i matches improvementsConfigs[i] in UpdateLevel.
    /// </summary>
    private List<UISkillImprovementView> skillImprovementsCache = new List<UISkillImprovementView>();

    /// <summary>
    /// Gets <see cref="Table"/> pull of items and init them.
    /// </summary>
    /// <param name="skillLevel">Skill level for showing up to date info.</param>
    /// <param name="skillConfig">Skill config for initialzing view.</param>
    /// <param name="isShowProgressInfo">Progress bar info showing flag.</param>
    public void Show(int skillLevel, SkillConfig skillConfig, bool isShowProgressInfo)
    {
        this.improvementsConfigs = skillConfig.ImprovementsConfig;
        // All views must be hidden before refilling, since an inactive view marks a free slot.
        this.ClearSkillImprovements();
        foreach (var improvementConfig in this.improvementsConfigs)
        {
            this.AddSkillImprovementItem(improvementConfig, skillLevel, isShowProgressInfo);
        }
    }

    /// <summary>
    /// Occurs when skill level is up.
    /// </summary>
    /// <param name="skillLevel">Skill level for showing up to date info.</param>
    /// <param name="isShowProgressInfo">Progress bar info showing flag.</param>
    public void UpdateLevel(int skillLevel, bool isShowProgressInfo)
    {
        // Requires an earlier Show, which sets improvementsConfigs and fills the cache.
        var count = Mathf.Min(this.improvementsConfigs.Count(), this.skillImprovementsCache.Count);
        for (int i = 0; i < count; i++)
        {
            this.skillImprovementsCache[i].Setup(this.improvementsConfigs[i], skillLevel, isShowProgressInfo);
        }
    }

    /// <summary>
    /// Disables all game objects inside this view.
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < this.skillImprovementViews.Length; i++)
        {
            var item = this.skillImprovementViews[i];
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds new item to <see cref="Table"/>.
    /// </summary>
    /// <param name="config">Configuration of skill improvement.</param>
    /// <param name="skillLevel">Skill level for showing up to date info.</param>
    /// <param name="isShowProgressInfo">Progress bar info showing flag.</param>
    private void AddSkillImprovementItem(SkillImprovementConfig config, int skillLevel, bool isShowProgressInfo)
    {
        // The first inactive pooled view is taken. If the pool runs out, the config gets no row.
        var skillImprovementView = this.skillImprovementViews.FirstOrDefault(t => !t.gameObject.activeSelf);
        if (skillImprovementView != null)
        {
            skillImprovementView.gameObject.SetActive(true);
            skillImprovementView.Setup(config, skillLevel, isShowProgressInfo);
            this.skillImprovementsCache.Add(skillImprovementView);
        }
    }

    private void ClearSkillImprovements()
    {
        this.Hide();
        // Hide does not empty the cache, so it is cleared here before refilling.
        this.skillImprovementsCache.Clear();
    }
}
