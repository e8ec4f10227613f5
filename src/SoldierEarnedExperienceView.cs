/*
 * Shows a soldier's level and experience bars after a battle and can animate the earned experience
 * level by level. Show stores the after-battle total and the earned part and draws the
 * before-battle state. UpdateView then runs CountExperience, which fills earnedExperienceProgress
 * over experienceProgress one level segment at a time and raises LevelUp at most once. Disabling
 * the object stops the animation and jumps to the final state through ShowStatsAfterBattle. In
 * cfg, GetLevel maps experience to a level and GetExperience gives the experience where a level
 * starts.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public sealed class SoldierEarnedExperienceView : MonoBehaviour
{
    /// <summary>
    /// The number of seconds it takes to fill one level segment of the bar.
    /// </summary>
    private const float TIME_TO_FILL = 1.2f;
    private const float TIME_TO_SCALE = 0.05f;
    /// <summary>
    /// Segments gaining fewer than this many points fill in SPEED_UP_FACTOR of the time, which is
    /// 1.2 * 0.4 = 0.48 seconds.
    /// </summary>
    private const int SPEED_UP_VALUE = 4;
    private const float SPEED_UP_FACTOR = 0.4f;

    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UIProgressBar experienceProgress;

    [SerializeField]
    private UIProgressBar earnedExperienceProgress;

    [SerializeField]
    private UITransparentEventButton aboutButton;

    [SerializeField]
    private UILabel experienceProgressLabel;

    private int soldierExperienceAfterBattle;
    private int earnedExperience;

    private ISoldierConfiguration cfg = new GameConfigProvider();

    public event Action LevelUp;

    private void Start()
    {
        aboutButton.Click += AboutButtonClick;
    }

    private void OnDisable()
    {
        // Because the coroutines are stopped first, an interrupted animation is not resumed and
        // the end result is shown directly. This also runs when no animation was started.
        StopAllCoroutines();
        ShowStatsAfterBattle();
    }

    public void Show(int experience, int experienceEarned, bool showExperienceImmediately)
    {
        // experience is the total after the battle and already includes experienceEarned, so the
        // before-battle value is their difference.
        soldierExperienceAfterBattle = experience;
        earnedExperience = experienceEarned;
        SetupProgress(showExperienceImmediately);
    }

    public void UpdateView()
    {
        if (earnedExperience > 0)
        {
            StartCoroutine(CountExperience());
        }
    }

    private static string GetMaxLevelLabel()
    {
        return Loc.GetTranslation("PopupTraining", "MAX");
    }

    private void SetupProgress(bool showExperienceImmediately)
    {
        int maxSoldierExperience = cfg.GetExperience(cfg.MaxSoldierLevel);
        int experienceBeforeBattle = soldierExperienceAfterBattle - earnedExperience;
        int soldierLevelBeforeBattle = cfg.GetLevel(experienceBeforeBattle);

        levelLabel.text = soldierLevelBeforeBattle.ToString(CultureInfo.InvariantCulture);

        if (soldierExperienceAfterBattle < maxSoldierExperience)
        {
            int expForCurrentLevel = cfg.GetExperience(soldierLevelBeforeBattle);
            int expForNextLevel = cfg.GetExperience(soldierLevelBeforeBattle + 1);
            // This is the fraction of the current level already done: if level 3 starts at 100 and
            // level 4 at 200, then 150 before the battle gives 0.5.
            float progressValue = (float)(experienceBeforeBattle - expForCurrentLevel) / (expForNextLevel - expForCurrentLevel);
            experienceProgress.value = progressValue;
            // Without immediate display, the label stays empty until CountExperience counts it up.
            experienceProgressLabel.text = showExperienceImmediately ? string.Format("+{0}", earnedExperience) : string.Empty;
        }
        else
        {
            // Once the after-battle total reaches the maximum, the bar is full and shows MAX,
            // while levelLabel still holds the before-battle level.
            experienceProgress.value = 1f;
            experienceProgressLabel.text = GetMaxLevelLabel();
        }
    }

    private IEnumerator CountExperience()
    {
        int experienceBeforeBattle = soldierExperienceAfterBattle - earnedExperience;
        int maxSoldierExperience = cfg.GetExperience(cfg.MaxSoldierLevel);

        if (experienceBeforeBattle < maxSoldierExperience)
        {
            int levelBeforeBattle = cfg.GetLevel(experienceBeforeBattle);
            int levelAfterBattle = cfg.GetLevel(soldierExperienceAfterBattle);
            int experienceEarnedPool = earnedExperience;
            int experienceEarnedPerLevel = 0;
            int currentExperienceValue = experienceBeforeBattle;
            bool isLevelUp = false;

            StartCoroutine(LabelScale());

            // Walks each level from before to after the battle. For example, with 150 before, 120
            // earned and thresholds 100, 200 and 300, the first pass takes 50 points to reach 200
            // (bar 0.5 to 1.0), the second takes the remaining 70 (bar 0 to 0.7), and the label
            // ends at +120.
            for (int lvl = levelBeforeBattle; lvl <= levelAfterBattle; lvl++)
            {
                int expForCurrentLevel = cfg.GetExperience(lvl);
                int expForNextLevel = cfg.GetExperience(lvl + 1);
                int experienceToLevelUp = expForNextLevel - currentExperienceValue;
                // Each segment takes what is left in the pool, capped at what reaches the next
                // level. A total that lands exactly on a threshold gives a final segment of 0 that
                // still plays the level-up.
                int experienceDifference = experienceEarnedPool < experienceToLevelUp ?
                    experienceEarnedPool : experienceToLevelUp;

                experienceEarnedPerLevel += experienceDifference;
                experienceEarnedPool -= experienceDifference;

                float progressValue = (float)(currentExperienceValue - expForCurrentLevel) / (expForNextLevel - expForCurrentLevel);
                float earnedProgressValue = (float)(experienceBeforeBattle + experienceEarnedPerLevel - expForCurrentLevel) / (expForNextLevel - expForCurrentLevel);

                experienceProgress.value = progressValue;
                earnedExperienceProgress.value = progressValue;

                // This is checked at the start of a pass, so the hint and event come only after
                // current experience has crossed into a higher level, from the second pass on, and
                // only once.
                if (cfg.GetLevel(currentExperienceValue) > levelBeforeBattle && isLevelUp == false)
                {
                    isLevelUp = true;
                    Singleton<UIHintController>.Instance.ShowHint(experienceProgressLabel.transform, Loc.GetTranslation("Battle", "TrooperLevelUp"), Color.yellow, 60, 0.4f, 0.6f);
                    OnLevelUp();
                }

                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.XpUp);

                // Small segments, such as a zero-point final one, fill faster.
                float speedModifier = experienceDifference < SPEED_UP_VALUE ? SPEED_UP_FACTOR : 1f;
                float time = 0f;
                while (time <= TIME_TO_FILL * speedModifier)
                {
                    earnedExperienceProgress.value = Mathf.Lerp(progressValue, earnedProgressValue, time / (TIME_TO_FILL * speedModifier));
                    // Counts the label from one past the previous total up to this segment's
                    // total, for example 51 to 120 in the second pass; the int cast truncates.
                    experienceProgressLabel.text = string.Format("+{0}", (int)Mathf.Lerp(experienceEarnedPerLevel - experienceDifference + 1, experienceEarnedPerLevel, time / (TIME_TO_FILL * speedModifier)));
                    time += Time.deltaTime;
                    yield return null;
                }

                // After the lerp, the values are snapped to the exact end point, which the last
                // frame may have stopped short of.
                currentExperienceValue += experienceDifference;
                experienceProgressLabel.text = string.Format("+{0}", experienceEarnedPerLevel);
                earnedExperienceProgress.value = earnedProgressValue;
                levelLabel.text = cfg.GetLevel(currentExperienceValue).ToString(CultureInfo.InvariantCulture);

                // Reaching the maximum ends the walk. The hint is shown if it has not been yet,
                // the base bar is full, the overlay is empty and the label says MAX.
                if (currentExperienceValue >= maxSoldierExperience)
                {
                    if (isLevelUp == false)
                    {
                        Singleton<UIHintController>.Instance.ShowHint(experienceProgressLabel.transform, Loc.GetTranslation("Battle", "TrooperLevelUp"), Color.yellow, 60, 0.4f, 0.6f);
                        OnLevelUp();
                    }
                    experienceProgress.value = 1f;
                    earnedExperienceProgress.value = 0f;
                    experienceProgressLabel.text = GetMaxLevelLabel();
                    break;
                }
            }
        }
        else
        {
            // The soldier was already at the maximum before the battle, so nothing animates.
            experienceProgress.value = 1f;
            experienceProgressLabel.text = GetMaxLevelLabel();
        }
    }

    /// <summary>
    /// Runs alongside CountExperience and grows the label from zero to full size over
    /// TIME_TO_SCALE; the last frame may stop below 1, which is why the scale is set afterwards.
    /// </summary>
    private IEnumerator LabelScale()
    {
        float time = 0f;
        while (time <= TIME_TO_SCALE)
        {
            experienceProgressLabel.transform.localScale = new Vector3(time / TIME_TO_SCALE, time / TIME_TO_SCALE, 1);
            time += Time.deltaTime;
            yield return null;
        }
        experienceProgressLabel.transform.localScale = Vector3.one;
    }

    private void ShowStatsAfterBattle()
    {
        int maxSoldierExperience = cfg.GetExperience(cfg.MaxSoldierLevel);
        int soldierLevelBeforeBattle = cfg.GetLevel(soldierExperienceAfterBattle - earnedExperience);
        int soldierLevelAfterBattle = cfg.GetLevel(soldierExperienceAfterBattle);

        levelLabel.text = soldierLevelAfterBattle.ToString(CultureInfo.InvariantCulture);

        SetExperienceProgressLabel(maxSoldierExperience);

        SetExperienceProgress(maxSoldierExperience, soldierLevelBeforeBattle, soldierLevelAfterBattle);

        SetEarnedExperienceProgress(maxSoldierExperience, soldierLevelAfterBattle);
    }

    private void SetExperienceProgressLabel(int maxSoldierExperience)
    {
        // Resets the scale in case LabelScale was stopped partway.
        experienceProgressLabel.transform.localScale = Vector3.one;

        if (soldierExperienceAfterBattle < maxSoldierExperience)
        {
            experienceProgressLabel.text = earnedExperience > 0 ? string.Format("+{0}", earnedExperience) : string.Empty;
        }
        else
        {
            experienceProgressLabel.text = GetMaxLevelLabel();
        }
    }

    private void SetExperienceProgress(int maxSoldierExperience, int soldierLevelBeforeBattle, int soldierLevelAfterBattle)
    {
        if (soldierExperienceAfterBattle < maxSoldierExperience)
        {
            experienceProgress.value = GetExperienceProgress(soldierLevelBeforeBattle, soldierLevelAfterBattle, soldierExperienceAfterBattle - earnedExperience);
        }
        else
        {
            experienceProgress.value = 1f;
        }
    }

    private void SetEarnedExperienceProgress(int maxSoldierExperience, int soldierLevelAfterBattle)
    {
        if (soldierExperienceAfterBattle < maxSoldierExperience)
        {
            earnedExperienceProgress.value = GetEarnedExperienceProgress(soldierLevelAfterBattle, soldierExperienceAfterBattle);
        }
        else
        {
            earnedExperienceProgress.value = 0f;
        }
    }

    /// <summary>
    /// The overlay shows how far the after-battle total is into its level: 270 in a level from 200
    /// to 300 gives 0.7.
    /// </summary>
    private float GetEarnedExperienceProgress(int soldierLevelAfterBattle, int currentSoldierExperience)
    {
        int expForCurrentLevel = cfg.GetExperience(soldierLevelAfterBattle);
        int expForNextLevel = cfg.GetExperience(soldierLevelAfterBattle + 1);
        return (float)(currentSoldierExperience - expForCurrentLevel) / (expForNextLevel - expForCurrentLevel);
    }

    /// <summary>
    /// The base bar keeps the before-battle part only when the level did not change, such as 0.5
    /// for 150 in level 3. After a level-up, the new level starts empty and the overlay shows
    /// everything.
    /// </summary>
    private float GetExperienceProgress(int soldierLevelBeforeBattle, int soldierLevelAfterBattle, int experienceBeforeBattle)
    {
        if (soldierLevelBeforeBattle == soldierLevelAfterBattle)
        {
            int expForCurrentLevel = cfg.GetExperience(soldierLevelBeforeBattle);
            int expForNextLevel = cfg.GetExperience(soldierLevelBeforeBattle + 1);
            return (float)(experienceBeforeBattle - expForCurrentLevel) / (expForNextLevel - expForCurrentLevel);
        }

        return 0f;
    }

    private void AboutButtonClick()
    {
        int level;
        // The level is read back from the label, so a click during the animation opens the
        // description for the level shown at that moment.
        if (int.TryParse(levelLabel.text, out level))
        {
            PopupManager.ShowSoldierExperienceDescription(level);
        }
    }

    private void OnLevelUp()
    {
        // The handler is copied to a local so that a handler removed between the check and the
        // call cannot cause a null call.
        Action handler = LevelUp;
        if (handler != null)
        {
            handler();
        }
    }
}
