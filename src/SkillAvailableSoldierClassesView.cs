/*
 * Shows which player soldier classes can use a given skill. It builds a sorted list of player
 * soldier classes and pairs it, index by index, with the serialized class info widgets. Each
 * widget whose class can use the skill is activated and set up with the required soldier level.
 * The whole view root is hidden when no class qualifies.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;

/// <summary>
/// General view with available for skill soldier classes.
/// </summary>
public sealed class SkillAvailableSoldierClassesView : MonoBehaviour
{
    /// <summary>
    /// Overall soldier classes.
    /// </summary>
    [SerializeField]
    private UITrooperClassInfo[] classInfos;

    /// <summary>
    /// Root game object for general view.
    /// </summary>
    [SerializeField]
    private GameObject viewRoot;

    /// <summary>
    /// Sets up internals of a view to skill's name.
    /// </summary>
    /// <param name="skillName">Player's skill's name.</param>
    public void Setup(SkillName skillName)
    {
        var availableSoldierClasses = this.GenerateSoldierClassesList();

        var containsAvailableInfos = false;
        for (int i = 0; i < this.classInfos.Length; i++)
        {
            var trooperClassInfo = this.classInfos[i];
            // Widgets past the end of the class list are hidden, and classes past the number of
            // widgets are never shown.
            if (i < availableSoldierClasses.Count)
            {
                var soldierClass = availableSoldierClasses[i];
                // Widget i stays tied to class i, so a class that cannot use the skill leaves its
                // slot hidden instead of shifting later classes forward.
                if (soldierClass.CanUseSkill(skillName))
                {
                    containsAvailableInfos = true;
                    trooperClassInfo.gameObject.SetActive(true);
                    trooperClassInfo.Setup(soldierClass, skillName.GetRequiredSoldierLevel(soldierClass));
                }
                else
                {
                    trooperClassInfo.gameObject.SetActive(false);
                }
            }
            else
            {
                trooperClassInfo.gameObject.SetActive(false);
            }
        }

        // The root stays hidden when no class passed the check, including when the class list or
        // widget array is empty.
        this.viewRoot.SetActive(containsAvailableInfos);
    }

    private List<SoldierClass> GenerateSoldierClassesList()
    {
        var allSoldierClasses = (SoldierClass[])Enum.GetValues(typeof(SoldierClass));
        var availableSoldierClasses = new List<SoldierClass>(allSoldierClasses.Length);
        foreach (var trooperClass in allSoldierClasses)
        {
            // Attacker is left out even when it counts as a player soldier.
            if (trooperClass.IsPlayerSoldier() && trooperClass != SoldierClass.Attacker)
            {
                availableSoldierClasses.Add(trooperClass);
            }
        }

        // Sorting with EnumsExtension.Compare fixes which widget each class lands in.
        availableSoldierClasses.Sort(EnumsExtension.Compare);

        return availableSoldierClasses;
    }
}
