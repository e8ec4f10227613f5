using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Composes a story cutscene of the player's soldiers: each part of the cutscene scene belongs to a
/// soldier class and is shown only when a soldier of that class takes part, and the soldiers give the
/// speakers of the cutscene's dialog lines.
/// </summary>
public sealed class CompositeCutscenePartsManager : Singleton<CompositeCutscenePartsManager>
{
    #region Inspector fields

    [Tooltip("Parts of the cutscene, each shown only for the soldier class it belongs to.")]
    [SerializeField]
    private ClassCutscenePart[] parts = new ClassCutscenePart[0];

    #endregion

    #region Fields

    private readonly List<string> speakerNames = new List<string>();

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Shows the parts of the given soldiers' classes and takes the soldiers as the speakers, in
    /// their order.
    /// </summary>
    /// <param name="soldiers">The soldiers taking part; null for none.</param>
    public void Initialize(IList<BattleSoldier> soldiers)
    {
        this.Initialize(soldiers, new List<SoldierClass>());
    }

    /// <summary>
    /// Shows the parts of the given soldiers' classes and of the additional classes, and takes the
    /// soldiers as the speakers, in their order.
    /// </summary>
    /// <param name="soldiers">The soldiers taking part; null for none.</param>
    /// <param name="additionalClasses">Classes whose parts are shown although no soldier has them.</param>
    public void Initialize(IList<BattleSoldier> soldiers, IList<SoldierClass> additionalClasses)
    {
        var shownClasses = new List<SoldierClass>(additionalClasses);
        this.speakerNames.Clear();

        if (soldiers != null)
        {
            foreach (var soldier in soldiers)
            {
                shownClasses.Add(soldier.Class);
                this.speakerNames.Add(GetSoldierName(soldier));
            }
        }

        foreach (var part in this.parts)
        {
            if (part.Root != null)
            {
                part.Root.SetActive(shownClasses.Contains(part.SoldierClass));
            }
        }
    }

    /// <summary>
    /// Gets the name of the speaker with the given index, or an empty name when no soldier has it.
    /// </summary>
    /// <param name="speakerIndex">The index of the soldier among the ones given to Initialize.</param>
    /// <returns>The speaker's name.</returns>
    public string GetSpeakerName(int speakerIndex)
    {
        if (speakerIndex < 0 || speakerIndex >= this.speakerNames.Count)
        {
            Logger.LogWarning(string.Format("Cutscene has no speaker {0}.", speakerIndex));
            return string.Empty;
        }

        return this.speakerNames[speakerIndex];
    }

    #endregion

    #region Methods

    /// <summary>
    /// The player's own soldiers are named as in the army; others by their class.
    /// </summary>
    private static string GetSoldierName(BattleSoldier soldier)
    {
        var game = GameContext.Game;
        if (game != null && game.Player != null && soldier.Identity != null)
        {
            var armySoldier = game.Player.Army.GetSoldier(soldier.Identity.Id);
            if (armySoldier != null && armySoldier.FullName != null)
            {
                return armySoldier.FullName.ToString();
            }
        }

        return soldier.Class.ToString();
    }

    #endregion

    #region Nested type: ClassCutscenePart

    /// <summary>
    /// A part of the cutscene scene that belongs to a soldier class.
    /// </summary>
    [Serializable]
    private sealed class ClassCutscenePart
    {
        [Tooltip("The soldier class whose soldiers play this part.")]
        public SoldierClass SoldierClass;

        [Tooltip("The objects of the part.")]
        public GameObject Root;
    }

    #endregion
}
