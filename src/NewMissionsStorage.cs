/*
 * Remembers, per player, which mission types and ladder ids have been seen, so the game can tell
 * whether anything new is available. The seen set is read from PlayerPrefs the first time it is
 * needed, under a key built from the player id. It is compared with the currently available
 * missions and ladders, and written back when the app pauses or quits. Saved data that fails to
 * deserialize is logged and replaced with an empty set, so everything currently available then
 * counts as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class NewMissionsStorage : LazyPersistentSingleton<NewMissionsStorage>
{
    private ViewedMissionsStorage viewedMissionsStorage;
    private readonly JSONSerializer serializer = new JSONSerializer();

    private ViewedMissionsStorage ViewedMissions
    {
        // Loaded on first access and then reused for the life of this instance.
        get { return viewedMissionsStorage ?? (viewedMissionsStorage = LoadViewedMissions()); }
    }

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    public bool IsNewMissionsAvailable()
    {
        var availableMissions = GetAvailableMissions();
        var availableLadders = GetAvailableLaddesIds();
        return ViewedMissions.HasNew(availableMissions, availableLadders);
    }

    public void SetAsViewedAvailableMissions()
    {
        var availableMissions = GetAvailableMissions();
        var availableLadders = GetAvailableLaddesIds();
        ViewedMissions.SetAsViewed(availableMissions, availableLadders);
    }

    protected override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
        StoreViewedMissions();
    }

    /// <summary>
    /// Saving on pause keeps the viewed state if the process ends without a quit callback; resuming
    /// writes nothing.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            StoreViewedMissions();
        }
    }

    private ViewedMissionsStorage DeserializeStorage(string viewedMissionsSerialized)
    {
        try
        {
            // Only SerializationException is caught here; it becomes an empty storage rather than
            // a failure.
            return serializer.Deserialize<ViewedMissionsStorage>(viewedMissionsSerialized);
        }
        catch (SerializationException ex)
        {
            Logger.LogError(String.Format("Exception while deserializing viewed missions storage : {0}", ex.Message));
            return new ViewedMissionsStorage();
        }
    }

    private List<string> GetAvailableLaddesIds()
    {
        var ids = new List<string>();
        var ladders = Player.Ladder.GetLadders();
        foreach (var ladder in ladders)
        {
            // Null ladder entries are skipped so they never count as new.
            if (ladder != null)
            {
                ids.Add(ladder.Id);
            }
        }

        return ids;
    }

    private List<MissionType> GetAvailableMissions()
    {
        var availableMissions = new List<MissionType>();

        // Each mission type is available under its own condition; for example, PvP needs at least
        // one arena opponent.
        if (Player.Arena.OpponentsCount > 0)
        {
            availableMissions.Add(MissionType.Pvp);
        }

        if (Player.Bosses.HasMissions)
        {
            availableMissions.Add(MissionType.Boss);
        }

        if (Player.Farm.ReadyMissionsCount > 0)
        {
            availableMissions.Add(MissionType.Farm);
        }

        if (Player.VipCampaignChain.IsInitialized)
        {
            availableMissions.Add(MissionType.VipCampaign);
        }

        return availableMissions;
    }

    private string GetPrefsKey()
    {
        // The key includes the player id so different players on one device keep separate seen
        // sets.
        return "ViewedMissions" + Player.Id;
    }

    private ViewedMissionsStorage LoadViewedMissions()
    {
        // A missing key or an empty stored string leads to a fresh empty storage.
        var viewedMissionsSerialized = PlayerPrefs.GetString(GetPrefsKey(), String.Empty);
        if (!String.IsNullOrEmpty(viewedMissionsSerialized))
        {
            var viewedMissions = DeserializeStorage(viewedMissionsSerialized);
            if (viewedMissions != null)
            {
                return viewedMissions;
            }            
        }

        return new ViewedMissionsStorage();
    }

    private string SerializeStorage(ViewedMissionsStorage viewedMissions)
    {
        try
        {
            return this.serializer.Serialize(viewedMissions);
        }
        catch (SerializationException ex)
        {
            Logger.LogError(String.Format("Exception while serializing viewed missions storage: {0}", ex.Message));
            // On failure an empty string is stored, which the next load treats as no saved data.
            return string.Empty;
        }
    }

    private void StoreViewedMissions()
    {
        var viewedMissionsSerialized = SerializeStorage(ViewedMissions);
        PlayerPrefs.SetString(GetPrefsKey(), viewedMissionsSerialized);
        PlayerPrefs.Save();
    }

    private class ViewedMissionsStorage
    {
        public ViewedMissionsStorage()
        {
            ViewedMissionTypes = new List<MissionType>();
            ViewedLadderIds = new List<string>();
        }

        public List<string> ViewedLadderIds { get; set; }

        public List<MissionType> ViewedMissionTypes { get; set; }

        public bool HasNew(List<MissionType> availableMissions, List<string> availableladderIds)
        {
            // Something is new when any available mission type or ladder id is missing from the
            // viewed lists.
            var newMissions = availableMissions.Where(mission => !ViewedMissionTypes.Contains(mission));
            var newLadders = availableladderIds.Where(ladderId => !ViewedLadderIds.Contains(ladderId));
            return newMissions.Any() || newLadders.Any();
        }

        public void SetAsViewed(List<MissionType> availableMissions, List<string> availableLadderIds)
        {
            foreach (var availableMission in availableMissions)
            {
                if (!ViewedMissionTypes.Contains(availableMission))
                {
                    ViewedMissionTypes.Add(availableMission);
                }
            }

            // Mission types accumulate, but ladder ids are replaced by the current ones, so a
            // ladder that disappears and later returns counts as new again.
            ViewedLadderIds = availableLadderIds;
        }
    }
}
