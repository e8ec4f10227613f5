/*
 * Raises the Tick event from Unity's per-frame Update once more than one second of game time has
 * passed since the last tick, or since Awake for the first one. Leftover time is dropped, because
 * the timestamp resets to the current time.
 */
using System;

using UnityEngine;

using Dranera.Unity.Common.Core.Patterns;
using Dranera.PocketTroopers.Unity.Scheduler;

public sealed class Metronome : PersistentGenericSingleton<Metronome>, IMetronome
{
    private const float TICK_TIME = 1.0f;

    private float lastTimeStamp;

    public event Action Tick;

    public float TickIntervalSeconds
    {
        get { return TICK_TIME; }
    }
    
    protected override void Awake()
    {
        base.Awake();
        lastTimeStamp = Time.time;
    }

    private void Update()
    {
        if (Time.time - lastTimeStamp > TickIntervalSeconds)
        {
            lastTimeStamp = Time.time;
            OnTick();
        }
    }

    private void OnTick()
    {
        Action tick = Tick;
        if (tick != null)
        {
            tick();
        }
    }
}
