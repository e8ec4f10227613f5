using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Switches between the preparation modes of a multi-wave battle. Only one mode is in use at a
/// time, and only while the preparation between waves is active; modes can be made unavailable
/// (the tutorial does so).
/// </summary>
public sealed class BattlePreparationModesManager : Singleton<BattlePreparationModesManager>
{
    [SerializeField]
    [Tooltip("The modes; those below this object when empty.")]
    private List<BattlePreparationModeController> modes = new List<BattlePreparationModeController>();

    [SerializeField]
    [Tooltip("Mode used when the preparation starts and when a mode is left.")]
    private BattlePreparationMode defaultMode = BattlePreparationMode.AttackSettings;

    private readonly HashSet<BattlePreparationMode> unavailableModes = new HashSet<BattlePreparationMode>();

    private BattlePreparationModeController currentController;

    private bool isPreparationActive;

    /// <summary>
    /// Raised with the mode switched to.
    /// </summary>
    public event Action<IBattlePreparationMode> ModeSwitched;

    /// <summary>
    /// Gets the mode in use, or None.
    /// </summary>
    public BattlePreparationMode CurrentMode
    {
        get { return currentController != null ? currentController.Mode : BattlePreparationMode.None; }
    }

    public BattlePreparationMode DefaultMode
    {
        get { return defaultMode; }
    }

    /// <summary>
    /// Gets the modes that may be used.
    /// </summary>
    public IList<BattlePreparationMode> AvailableModes
    {
        get { return Modes.Select(m => m.Mode).Where(IsModeAvailable).ToList(); }
    }

    private IEnumerable<BattlePreparationModeController> Modes
    {
        get
        {
            if (modes == null || modes.Count == 0)
            {
                modes = new List<BattlePreparationModeController>(GetComponentsInChildren<BattlePreparationModeController>(true));
            }

            return modes.Where(m => m != null);
        }
    }

    public bool IsModeAvailable(BattlePreparationMode mode)
    {
        return !unavailableModes.Contains(mode) && Modes.Any(m => m.Mode == mode);
    }

    /// <summary>
    /// Makes the mode available or not; leaving a mode that is in use goes to the default mode.
    /// </summary>
    public void SetModeAvailable(BattlePreparationMode mode, bool isAvailable)
    {
        if (isAvailable)
        {
            unavailableModes.Remove(mode);
        }
        else
        {
            unavailableModes.Add(mode);
            if (CurrentMode == mode)
            {
                SwitchToMode(defaultMode);
            }
        }
    }

    /// <summary>
    /// Lets the modes be used: the preparation between waves has begun.
    /// </summary>
    public void ActivateBattleWavePreparation()
    {
        isPreparationActive = true;
    }

    /// <summary>
    /// Ends the mode in use: the preparation is over.
    /// </summary>
    public void DeactivateBattleWavePreparation()
    {
        isPreparationActive = false;
        if (currentController != null)
        {
            currentController.Deactivate();
            currentController = null;
        }
    }

    /// <summary>
    /// Ends the mode in use and starts the mode, if it is available and the preparation is active.
    /// </summary>
    public void SwitchToMode(BattlePreparationMode mode)
    {
        if (!isPreparationActive || !IsModeAvailable(mode))
        {
            return;
        }

        if (currentController != null)
        {
            currentController.Deactivate();
        }

        currentController = Modes.First(m => m.Mode == mode);
        currentController.Activate();

        var handler = ModeSwitched;
        if (handler != null)
        {
            handler(currentController);
        }
    }
}
