/*
 * Holds a soldier's stored identity, stats and skill slots as plain settable data behind ISoldier.
 * The equipped weapon, the active slots and the active skills are worked out from SkillSlots on
 * every read, and nothing is cached. ActiveSkillSlots and ActiveSkills loop over SkillSlots, so it
 * must be set before either is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public class AbstractSoldierData : ISoldier
{
	public AbstractSoldierData()
	{
	}

	public event Action<WeaponName> WeaponEquipped;

	public int Id { get; set; }

	public FullName FullName { get; set; }

	public SoldierClass Class { get; set; }

	public Genome Genome { get; set; }

	public int Level { get; set; }

	public int Experience { get; set; }

	public int Accuracy { get; set; }

	public int Attack { get; set; }

	public int Defense { get; set; }

	public int HealthPoints { get; set; }

	public int NextTrainingNumber { get; set; }

	public WeaponName EquippedWeapon { get { return SoldierUtils.GetPreferredWeaponFromSkillSlots(SkillSlots); } }

	public IList<ActiveSkillSlot> ActiveSkillSlots
	{
		get
		{
			// A new list is built on every read, so each caller gets its own copy. The 'as' test
			// drops slots that are not ActiveSkillSlot.
			var activeSkillSlots = new List<ActiveSkillSlot>();
			foreach (var skillSlot in SkillSlots)
			{
				var activeSkillSlot = skillSlot as ActiveSkillSlot;
				if (activeSkillSlot != null)
				{
					activeSkillSlots.Add(activeSkillSlot);
				}
			}

			return activeSkillSlots;
		}
	}

	/// <summary>
	/// Goes through ActiveSkillSlots, so each call rebuilds the filtered list and then copies its
	/// skills into a new array in slot order.
	/// </summary>
	public Skill[] ActiveSkills { get { return ActiveSkillSlots.Select(slot => slot.Skill).ToArray(); } }

    public List<SkillSlot> SkillSlots { get; set; }

    public int GetParameterValue(BaseParameter parameter)
	{
		switch (parameter)
		{
			case BaseParameter.HP:
				return HealthPoints;
			case BaseParameter.Attack:
				return Attack;
			case BaseParameter.Defence:
				return Defense;
			case BaseParameter.Accuracy:
				return Accuracy;
		}
		// Reached for any BaseParameter value not matched above, including integers cast to the
		// enum outside its named values.
		throw new ArgumentException(string.Format("There is no basic soldier's parameter {0}", parameter));
	}
}
