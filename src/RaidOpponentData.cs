/*
 * Settable description of a raid opponent (id, name, rating, soldiers, possible reward) plus a
 * reroll countdown timer fixed at construction.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public class RaidOpponentData
{
	public RaidOpponentData(ITimer rerollBecomeAvailableCountdown)
	{
		RerollBecomeAvailableCountdown = rerollBecomeAvailableCountdown;
	}

	public string Id { get; set; }

	public string Name { get; set; }

	public int GameRating { get; set; }

	public bool IsAvailable { get; set; }

	public IList<ISoldier> Soldiers { get; set; }

	public PlayerReward PossibleReward { get; set; }

	public ITimer RerollBecomeAvailableCountdown { get; private set; }

	/// <summary>
	/// True once TimeRemaining is zero or below, so a timer that overshoots into a negative span
	/// still allows a reroll.
	/// </summary>
	public bool CanReroll { get { return RerollBecomeAvailableCountdown.TimeRemaining <= TimeSpan.Zero; }}
}
