/*
 * Keeps a slot locked until every configured room improvement part is visible, as reported by the
 * military base presenter singleton. IsLocked is recomputed on each read and returns true at the
 * first hidden part. An empty array reports the slot as unlocked.
 */
using Dranera.PocketTroopers;
using System.Collections.Generic;
using UnityEngine;

public sealed class RoomImprovementSoldierSlotLock : SoldierSlotLock
{
    [Tooltip("Array of room improvement parts required for slot to be unlocked.")]
    [SerializeField]
    private RoomImprovementPartIdentity[] requiredImprovementParts;

    public override bool IsLocked
    {
        get
        {
            MilitaryBasePresenter presenter = Singleton<MilitaryBasePresenter>.Instance;
            foreach (var requiredPart in requiredImprovementParts)
            {
                bool isPartVisible = presenter.IsImprovementPartVisible(requiredPart);
                if (isPartVisible == false)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Hands out the serialized array itself as an IList, so callers see the same instance this
    /// lock checks.
    /// </summary>
    public IList<RoomImprovementPartIdentity> RequiredImprovementParts
    {
        get
        {
            return requiredImprovementParts;
        }
    }
}
