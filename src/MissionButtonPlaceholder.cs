/*
 * Marks a spot in the scene where a mission button may be placed, tagged with a map location and
 * an inspector-set flag mask of allowed mission types; the spot counts as free only while it has
 * no child transforms, so a button parented under it takes it.
 */
using UnityEngine;

public sealed class MissionButtonPlaceholder : MonoBehaviour
{
    #region Fields

    public OpponentSelectionLocation Location
    {
        get
        {
            return this.locationName;
        }
    }

    [SerializeField]
    [EnumFlags]
    private PlaceholderAvailableMissionTypes availableMissionTypes = PlaceholderAvailableMissionTypes.Pvp;

    [SerializeField]
    private OpponentSelectionLocation locationName = OpponentSelectionLocation.NewYork;

    #endregion

    #region Properties

    /// <summary>
    /// Any child at all, not only a mission button, makes the placeholder count as taken.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            return transform.childCount == 0;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Maps each MissionType to its matching flag and tests it against the mask with IsAllFlagsSet;
    /// a type outside the six cases returns false.
    /// </summary>
    public bool CanPlaceMission(MissionType missinType)
    {
        switch (missinType)
        {
            case MissionType.Pvp:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.Pvp);

            case MissionType.Campaign:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.Campaign);

            case MissionType.Farm:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.Farm);

            case MissionType.Boss:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.Boss);

            case MissionType.Ladder:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.Ladder);

            case MissionType.VipCampaign:
                return this.availableMissionTypes.IsAllFlagsSet(PlaceholderAvailableMissionTypes.VipCampaign);
        }

        return false;
    }

    #endregion
}
