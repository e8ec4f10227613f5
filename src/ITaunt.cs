/*
 * A playable taunt with a name and camera; Play, Stop, and a Finished event.
 */
using System;
using Dranera.PocketTroopers.Common;

public interface ITaunt
{
    event Action Finished;

    TauntName Name { get; }
    FadingCamera CurrentCamera { get; }

    void Play();
    void Stop();
}
