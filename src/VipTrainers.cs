/*
 * Turns trainer objects on for VIP, and when VIP is turned off keeps as many trainers on as there
 * are training soldiers beyond the training room's capacity. Switch-on counts down the trainers'
 * completion reports and raises its own event after the last one. While extra trainers are kept,
 * each soldier status change with VIP inactive recomputes the count, so trainers turn off as
 * training soldiers drop back to capacity.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipTrainers : VipEnvironmentObject
{
	[Tooltip("Reference to the base item view, which is to be enabled if VIP subscription is active.")]
	[SerializeField]
	private VipEnvironmentObject[] trainers;

	private int trainersToEnableLeft;
	private bool isExtraTrainersActive;

	private Player Player
	{
		get
		{
			return GameContext.Game.Player;
		}
	}

	private void Awake()
	{
		// Subscribes in Awake, so the game context's player must already exist when this component
		// wakes.
		Player.Army.SoldierStatusChanged += Army_SoldierStatusChanged;
	}

	private void OnDestroy()
	{
		Player.Army.SoldierStatusChanged -= Army_SoldierStatusChanged;
	}

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		trainersToEnableLeft = trainers.Length;
		foreach (var trainer in trainers)
		{
			// Handlers are attached before any trainer starts, so a trainer that reports
			// synchronously is still counted.
			trainer.VipAppearanceSwitchedOn += Trainer_VipAppearanceSwitchedOn;
		}

		foreach (var trainer in trainers)
		{
			trainer.SwitchVipAppearanceOn(isInstant);
		}
	}

	public override void SwitchVipAppearanceOff()
	{
		int extraTrainersCount = GetExtraTrainersNeededCount();
		isExtraTrainersActive = extraTrainersCount > 0;

		foreach (var trainer in trainers)
		{
			if(extraTrainersCount > 0)
			{
				// Kept trainers are switched on instantly, without animation.
				trainer.SwitchVipAppearanceOn(true);
				extraTrainersCount--;
			}
			else
			{
				trainer.SwitchVipAppearanceOff();
			}
		}
	}

	private int GetExtraTrainersNeededCount()
	{
		var trainingSoldiers = Player.Army.GetSoldiers(soldier => soldier.Training.IsActive);
		var trainingRoom = Player.MilitaryBase.GetRoom(RoomName.Training);

		// For example, 7 training soldiers in a room of capacity 5 gives 2, so the first two
		// trainers stay on. A result of zero or less turns every trainer off.
		return trainingSoldiers.Count - trainingRoom.Capacity;
	}

	private void Trainer_VipAppearanceSwitchedOn()
	{
		trainersToEnableLeft--;
		if (trainersToEnableLeft == 0)
		{
			foreach (var trainer in trainers)
			{
				trainer.VipAppearanceSwitchedOn -= Trainer_VipAppearanceSwitchedOn;
			}

			OnVipAppearanceSwitchedOn();
		}
	}

	private void Army_SoldierStatusChanged(SoldierStateChangedEventArgs e)
	{
		var vipSubscrition = Player.VipSubscription;
		if (!vipSubscrition.IsActive && isExtraTrainersActive)
		{
			SwitchVipAppearanceOff();
		}
	}
}
