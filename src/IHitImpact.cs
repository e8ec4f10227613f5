/*
 * A hit applied at a world position, with events for when the impact and its visuals finish.
 */
using System;
using UnityEngine;

public interface IHitImpact
{
    event Action ImpactFinished;

    event Action VisualizationFinished;

    bool IsHit { get; }

    void Apply(Vector3 target);
}
