/*
 * Describes one reward component's collect effect: its start position, the component, and a
 * normalized duration that defaults to 1. The setters are private, so all values are fixed once
 * constructed.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public class RewardComponentFxVisualizationSettings
{
    public RewardComponentFxVisualizationSettings(Vector3 fxStartPosition, PlayerRewardComponent rewardComponent, float fxNormalizedDuration = 1)
    {
        this.FxNormalizedDuration = fxNormalizedDuration;
        this.RewardComponent = rewardComponent;
        this.FxStartPosition = fxStartPosition;
    }

    public float FxNormalizedDuration { get; private set; }

    public PlayerRewardComponent RewardComponent { get; private set; }

    public Vector3 FxStartPosition { get; private set; }
}
