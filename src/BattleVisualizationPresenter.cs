using UnityEngine;

/// <summary>
/// The controls shown while the battle plays: the speed-up button switches between normal speed
/// and the faster speeds, for the battle and for the game's time.
/// </summary>
public sealed class BattleVisualizationPresenter : MonoBehaviour
{
    [SerializeField]
    private UIEventButton speedUpButton;

    [SerializeField]
    private UILabel speedLabel;

    [SerializeField]
    [Tooltip("The speeds the button goes through, the first being normal speed.")]
    private float[] speedMultipliers = { 1f, 2f };

    private int speedIndex;

    private BattleVisualizer BattleVisualizer
    {
        get { return Singleton<BattleVisualizer>.Instance; }
    }

    private TimeScaleController TimeScaleController
    {
        get { return PersistentGenericSingleton<TimeScaleController>.Instance; }
    }

    /// <summary>
    /// Shows the controls at the speed the battle plays at.
    /// </summary>
    public void Enable()
    {
        if (speedUpButton != null)
        {
            speedUpButton.Click -= SpeedUpButton_Click;
            speedUpButton.Click += SpeedUpButton_Click;
        }

        ApplySpeed();
    }

    public void Disable()
    {
        if (speedUpButton != null)
        {
            speedUpButton.Click -= SpeedUpButton_Click;
        }
    }

    private void ApplySpeed()
    {
        if (speedMultipliers == null || speedMultipliers.Length == 0)
        {
            return;
        }

        speedIndex = Mathf.Clamp(speedIndex, 0, speedMultipliers.Length - 1);
        float multiplier = speedMultipliers[speedIndex];
        if (BattleVisualizer != null)
        {
            BattleVisualizer.SpeedUpMultiplier = multiplier;
        }

        if (TimeScaleController != null)
        {
            TimeScaleController.SetSpeedUpMultiplier(multiplier);
        }

        if (speedLabel != null)
        {
            speedLabel.text = string.Format("x{0}", multiplier);
        }
    }

    private void SpeedUpButton_Click()
    {
        speedIndex = (speedIndex + 1) % speedMultipliers.Length;
        ApplySpeed();
    }
}
