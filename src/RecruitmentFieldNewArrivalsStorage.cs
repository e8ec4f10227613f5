/*
 * Remembers which soldier classes the player has already seen on the recruitment field, saved as
 * JSON in the authorized player prefs. Awake loads the saved set. HasNewArrivals compares it with
 * the distinct classes of the current rookies. StoreNewArrivalsList merges the current classes in,
 * saves them and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class RecruitmentFieldNewArrivalsStorage : LazyPersistentSingleton<RecruitmentFieldNewArrivalsStorage>
{
    private List<SoldierClass> classes;
    private readonly JSONSerializer serializer = new JSONSerializer();

    public bool HasNewArrivals()
    {
        List<SoldierClass> recruitmentListClasses = GameContext.Game.Player.RecruitmentField.GetSoldiersCreationData()
        .ConvertAll(s => s.Rookie.Class).Distinct().ToList();

        // Returns true when any current class is missing from the saved set; classes that have
        // left the field do not matter.
        return recruitmentListClasses.Except(classes).Any();
    }

    public void StoreNewArrivalsList()
    {
        List<SoldierClass> recruitmentListClasses = GameContext.Game.Player.RecruitmentField.GetSoldiersCreationData()
            .ConvertAll(s => s.Rookie.Class).Distinct().ToList();

        string newArrivalsListSerialized = SerializeNewArrivalsList(classes.Union(recruitmentListClasses).ToList());
        AuthorizedPlayerPrefs.SetString("RecruitmentFieldNewArrivals", newArrivalsListSerialized);
        PlayerPrefs.Save();

        // If serializing failed, an empty string was stored, so this reload falls back to the
        // current classes.
        classes = LoadNewArrivalsList();
    }

    private void Awake()
    {
        classes = LoadNewArrivalsList();
    }

    private List<SoldierClass> LoadNewArrivalsList()
    {
        string newArrivalsListSerialized = AuthorizedPlayerPrefs.GetString("RecruitmentFieldNewArrivals", string.Empty);
        if (!string.IsNullOrEmpty(newArrivalsListSerialized))
        {
            List<SoldierClass> data = DeserializeNewArrivalsList(newArrivalsListSerialized);
            if (data != null)
            {
                return data;
            }
        }

        // If nothing is saved or the result is null, the current classes become the seen set, so
        // none count as new. This requires the recruitment field to be initialized already.
        return GameContext.Game.Player.RecruitmentField.GetSoldiersCreationData().ConvertAll(s => s.Rookie.Class)
            .Distinct().ToList();
    }

    private List<SoldierClass> DeserializeNewArrivalsList(string newArrivalsListSerialized)
    {
        try
        {
            return serializer.Deserialize<List<SoldierClass>>(newArrivalsListSerialized);
        }
        catch (SerializationException exception)
        {
            Logger.LogError(String.Format("Exception while deserializing the list of shop's new arrivals: {0}", exception.Message));
            // A parse failure gives an empty set rather than null, so every current class then
            // counts as new.
            return new List<SoldierClass>();
        }
    }

    private string SerializeNewArrivalsList(List<SoldierClass> classes)
    {
        try
        {
            return serializer.Serialize(classes);
        }
        catch (SerializationException exception)
        {
            Logger.LogError(String.Format("Exception while serializing the list of classes new arrivals: {0}", exception.Message));
            return String.Empty;
        }
    }
}
