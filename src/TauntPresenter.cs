/*
 * Plays the taunt named in the current battle's settings and resumes the battle visualizer when
 * the taunt ends or the player skips it. ShowTaunt subscribes to the skip button and to the
 * taunt's Finished event. Both exit paths call Release, which drops those subscriptions and clears
 * currentTaunt, before FinishTaunt continues the battle. With no battle location, no taunt in the
 * settings or no matching taunt, the battle continues at once.
 */
using System.Linq;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// Plays before a battle the taunt that the opponent chose, and lets the player skip it; the battle
/// plays once the taunt is over.
/// </summary>
public sealed class TauntPresenter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Objects carrying the taunts that can be played.")]
    private GameObject[] tauntObjects = new GameObject[0];

    [SerializeField]
    private UIEventButton skipButton;

    private ITaunt currentTaunt;

    /// <summary>
    /// Plays the battle's taunt; with none, the battle plays at once.
    /// </summary>
    public void ShowTaunt()
    {
        var location = GameContext.Game.CurrentLocation as BattleLocation;
        var tauntName = location != null && location.Battle != null && location.Battle.Settings != null
            ? location.Battle.Settings.Taunt
            : null;

        // The first object whose ITaunt component has that name wins; null objects and objects
        // without the component are skipped.
        currentTaunt = tauntName.HasValue
            ? tauntObjects.Where(o => o != null).Select(o => o.GetComponent<ITaunt>()).FirstOrDefault(t => t != null && t.Name == tauntName.Value)
            : null;

        if (currentTaunt == null)
        {
            FinishTaunt();
            return;
        }

        if (skipButton != null)
        {
            skipButton.Click += SkipButton_Click;
        }

        currentTaunt.Finished += Taunt_Finished;
        AnalyticLogger.LogTauntPlay(currentTaunt.Name);
        currentTaunt.Play();
    }

    private void Taunt_Finished()
    {
        Release();
        FinishTaunt();
    }

    private void SkipButton_Click()
    {
        if (currentTaunt == null)
        {
            return;
        }

        AnalyticLogger.LogTauntSkip(currentTaunt.Name);
        // Kept aside because Release clears currentTaunt; releasing before Stop unsubscribes
        // Taunt_Finished, so this taunt cannot resume the battle a second time.
        ITaunt taunt = currentTaunt;
        Release();
        taunt.Stop();
        FinishTaunt();
    }

    private void Release()
    {
        if (skipButton != null)
        {
            skipButton.Click -= SkipButton_Click;
        }

        if (currentTaunt != null)
        {
            currentTaunt.Finished -= Taunt_Finished;
            currentTaunt = null;
        }
    }

    private static void FinishTaunt()
    {
        var visualizer = Singleton<BattleVisualizer>.Instance;
        if (visualizer != null)
        {
            visualizer.ContinueAfterTaunt();
        }
    }
}
