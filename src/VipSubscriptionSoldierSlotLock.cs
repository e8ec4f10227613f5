/*
 * Opens the slot while the player's VIP subscription is active, or while more soldiers are
 * training than the gym holds.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using System.Collections.Generic;

public sealed class VipSubscriptionSoldierSlotLock : SoldierSlotLock
{
    private Player player;

    public override bool IsLocked
    {
        get
        {
            // Example: 5 training soldiers and a gym capacity of 4 give 1 > 0, so the slot is open
            // without VIP; at 4 or fewer it stays locked unless VIP is active.
            return !(player.VipSubscription.IsActive || IsExtraGymSlotsNeeded());
        }
    }

    private void Awake()
    {
        // The player is cached in Awake, so IsLocked relies on Awake having run.
        player = GameContext.Game.Player;
    }

    private bool IsExtraGymSlotsNeeded()
    {
        List<Soldier> trainingSoldiers = player.Army.GetSoldiers(soldier => soldier.Training.IsActive);
        Room gym = player.MilitaryBase.GetRoom(RoomName.Gym);
        return trainingSoldiers.Count - gym.Capacity > 0;
    }
}
