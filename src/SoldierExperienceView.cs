/*
 * Shows a soldier's level and progress bar for a given experience total. The text shows
 * "done/needed" within the current level, or MAX once the maximum is reached. The about button
 * opens a description for the level shown. The about button and the text label are optional and
 * checked for null.
 */
using System.Globalization;
using UnityEngine;

public sealed class SoldierExperienceView : MonoBehaviour
{
    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UIProgressBar expirienceProgress;

    [SerializeField]
    private UITransparentEventButton aboutButton;

    [SerializeField]
    private UILabel expirienceProgressLabel;

    private void Start()
    {
        if (aboutButton != null)
        {
            aboutButton.Click += AboutButtonClick;
        }
    }

    public void UpdateView(int experience, ISoldierConfiguration soldierConfig)
    {
        int soldierLevel = soldierConfig.GetLevel(experience);
        int maxSoldierExperience = soldierConfig.GetExperience(soldierConfig.MaxSoldierLevel);
        int experienceForImproveLevel = soldierConfig.GetExperience(soldierLevel + 1);
        int experienceForCurrentLevel = soldierConfig.GetExperience(soldierLevel);

        levelLabel.text = soldierLevel.ToString(CultureInfo.InvariantCulture);

        SetupProgress(experience, experienceForImproveLevel, experienceForCurrentLevel, maxSoldierExperience);
    }

    private void SetupProgress(int currentExpirience, int experienceForImproveLevel, int experienceForCurrentLevel, int maxExpirience)
    {
        if (currentExpirience < maxExpirience)
        {
            // For example, a level from 100 to 200 with 150 experience gives 0.5 and "50/100".
            float progressValue = (float)(currentExpirience - experienceForCurrentLevel) / (experienceForImproveLevel - experienceForCurrentLevel);
            expirienceProgress.value = progressValue;
            SetExperienceTextValue(string.Format("{0}/{1}", currentExpirience - experienceForCurrentLevel, experienceForImproveLevel - experienceForCurrentLevel));
        }
        else
        {
            expirienceProgress.value = 1;
            SetExperienceTextValue(Loc.GetTranslation("PopupTraining", "MAX"));
        }
    }

    private void SetExperienceTextValue(string value)
    {
        if (expirienceProgressLabel != null)
        {
            expirienceProgressLabel.text = value;
        }
    }

    private void AboutButtonClick()
    {
        int level;
        // TryParse skips the popup when the label text is not a number.
        if (int.TryParse(levelLabel.text, out level))
        {
            PopupManager.ShowSoldierExperienceDescription(level);
        }
    }
}
