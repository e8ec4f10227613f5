/*
 * Groups a spawned soldier view with the weapon and skill chosen for it.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public class TortureSoldierData
{
	public BattleSoldierView BattleSoldier { get; set; }

	public WeaponName Weapon { get; set; }

	public SkillName Skill { get; set; }
}
