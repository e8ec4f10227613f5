/*
 * Holds the data for one battle: a location name fixed at construction, plus a settable current
 * wave, wave count, resource path and segment list.
 */
using Dranera.PocketTroopers.Common;
using System.Collections.Generic;

public sealed class BattleInformation
{
    public BattleInformation(BattleLocationName locationName)
    {
        LocationName = locationName;
    }

    public int CurrentWave { get; set; }

    public BattleLocationName LocationName { get; private set; }

    public string ResourcePath { get; set; }

    public IEnumerable<int> Segments { get; set; }

    public int WavesCount { get; set; }
}
