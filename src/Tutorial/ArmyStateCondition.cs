/*
 * Tutorial condition that checks the player's army against expectations read from configuration;
 * for two parameters it checks the soldier selected in the soldier switcher instead. Each nullable
 * property left null skips its check, so with no parameters the condition passes. Check evaluates
 * every sub-check and passes only when all of them pass. The army is captured once, in the
 * constructor, from the current game's player.
 */
using System.Linq;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

namespace Tutorial
{
	public sealed class ArmyStateCondition : TutorialCondition
	{
		private readonly Army army;

		public bool? HasFighters { get; set; }

		public bool? HasTrainedSoldiers { get; set; }

		public bool? HasTrainingSoldiers { get; set; }

		public bool? HasUnoccupiedSoldiers { get; set; }

		public bool? HasWoundedSoldiers { get; set; }

		public bool? HasMergedSkills { get; set; }

		/// <summary>
		/// Minimum army size; for example 3 fails while the army has 2 soldiers.
		/// </summary>
		public int? SoldiersNotLessThan { get; set; }

		public bool? HasSkillsToMerge { get; set; }

		/// <summary>
		/// Minimum number of empty passive skill slots on the selected soldier.
		/// </summary>
		public int? HasEmptySkillSlots { get; set; }

		public ArmyStateCondition()
		{
			army = GameContext.Game.Player.Army;
		}

		/// <summary>
		/// All sub-checks run before the results are combined, so each one reads the army even when
		/// an earlier one already failed.
		/// </summary>
		public override bool Check()
		{
			bool woundedChecked = CheckWoundedSoldier();
			bool unoccupiedChecked = CheckUnoccupiedSoldier();
			bool trainingChecked = CheckTrainingSoldier();
			bool trainedChecked = CheckTrainedSoldier();
			bool mergedChecked = CheckMergedSkills();
			bool fightersChecked = CheckFighters();
			bool enoughSoldiersChecked = CheckEnoughSoldiers();
			bool skillsToMergeChecked = CheckSkillsToMerge();
			bool emptySlotsChecked = CheckEmptySkillSlots();
			return woundedChecked && unoccupiedChecked && trainingChecked && trainedChecked && fightersChecked && enoughSoldiersChecked && mergedChecked && skillsToMergeChecked && emptySlotsChecked;
		}

		/// <summary>
		/// Each TryGetParameter call overwrites the shared local before it is copied, so one
		/// property never inherits another's value.
		/// </summary>
		protected override void Initialize(TutorialActionCondition actionCondition)
		{
			TryGetParameter(actionCondition, TutorialParameterName.HasWoundedSoldiers, out bool? flagValue);
			HasWoundedSoldiers = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasTrainingSoldiers, out flagValue);
			HasTrainingSoldiers = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasTrainedSoldiers, out flagValue);
			HasTrainedSoldiers = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasUnoccupiedSoldiers, out flagValue);
			HasUnoccupiedSoldiers = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasFighters, out flagValue);
			HasFighters = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasMergedSkills, out flagValue);
			HasMergedSkills = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.SoldiersNotLessThan, out int? countValue);
			SoldiersNotLessThan = countValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasSkillsToMerge, out flagValue);
			HasSkillsToMerge = flagValue;
			TryGetParameter(actionCondition, TutorialParameterName.HasEmptySkillSlots, out countValue);
			HasEmptySkillSlots = countValue;
		}

		/// <summary>
		/// A skill counts as merged when its Weight exceeds 1; for example, with HasMergedSkills
		/// false, one weight-2 skill anywhere in the army fails the check.
		/// </summary>
		private bool CheckMergedSkills()
		{
			if (HasMergedSkills.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				foreach (Soldier soldier in soldiers)
				{
					for (int j = 0; j < soldier.SkillsCollection.Skills.Count; j++)
					{
						Skill skill = soldier.SkillsCollection.Skills[j];
						if (skill.Weight > 1)
						{
							return HasMergedSkills == true;
						}
					}
				}
				return HasMergedSkills == false;
			}
			return true;
		}

		private bool CheckEnoughSoldiers()
		{
			if (SoldiersNotLessThan.HasValue)
			{
				return army.Soldiers.Length >= SoldiersNotLessThan;
			}
			return true;
		}

		/// <summary>
		/// A fighter is a soldier in the InSquad state; the check passes when finding one matches
		/// the expected value.
		/// </summary>
		private bool CheckFighters()
		{
			if (HasFighters.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				bool found = false;
				foreach (Soldier soldier in soldiers)
				{
					if (soldier.State == SoldierState.InSquad)
					{
						found = true;
						break;
					}
				}
				return HasFighters.Value == found;
			}
			return true;
		}

		/// <summary>
		/// Trained means a training level above 0, whatever the soldier's current state.
		/// </summary>
		private bool CheckTrainedSoldier()
		{
			if (HasTrainedSoldiers.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				bool found = false;
				foreach (Soldier soldier in soldiers)
				{
					if (soldier.Training.CurrentTrainingLevel > 0)
					{
						found = true;
						break;
					}
				}
				return HasTrainedSoldiers.Value == found;
			}
			return true;
		}

		/// <summary>
		/// Scans every soldier without breaking, with the same outcome as stopping at the first
		/// Training one.
		/// </summary>
		private bool CheckTrainingSoldier()
		{
			if (HasTrainingSoldiers.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				bool found = false;
				foreach (Soldier soldier in soldiers)
				{
					if (soldier.State == SoldierState.Training)
					{
						found = true;
					}
				}
				return HasTrainingSoldiers.Value == found;
			}
			return true;
		}

		/// <summary>
		/// When set, passes if at least one soldier is in the None state.
		/// </summary>
		private bool CheckUnoccupiedSoldier()
		{
			if (HasUnoccupiedSoldiers.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				foreach (Soldier soldier in soldiers)
				{
					if (soldier.State == SoldierState.None)
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// When set, passes if at least one soldier is in the Healing state.
		/// </summary>
		private bool CheckWoundedSoldier()
		{
			if (HasWoundedSoldiers.HasValue)
			{
				Soldier[] soldiers = army.Soldiers;
				foreach (Soldier soldier in soldiers)
				{
					if (soldier.State == SoldierState.Healing)
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs a selected soldier; with none, it fails whenever the parameter is set.
		/// </summary>
		private bool CheckSkillsToMerge()
		{
			if (HasSkillsToMerge.HasValue)
			{
				Soldier selectedSoldier = GetSelectedSoldier();
				if (selectedSoldier != null)
				{
					return IsCollectionHasSkillsToMerge(selectedSoldier.SkillsCollection);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// For example, requiring 2 passes when the selected soldier has 3 empty passive slots and
		/// fails with 1.
		/// </summary>
		private bool CheckEmptySkillSlots()
		{
			if (HasEmptySkillSlots.HasValue)
			{
				Soldier selectedSoldier = GetSelectedSoldier();
				if (selectedSoldier != null)
				{
					return HasEmptySkillSlots.Value <= GetEmptySkillSlotsCount(selectedSoldier.PassiveSkillSlots);
				}
				return false;
			}
			return true;
		}

		private int GetEmptySkillSlotsCount(System.Collections.Generic.IList<SkillSlot> skillSlots)
		{
			return skillSlots.Count((SkillSlot slot) => slot.IsEmpty);
		}

		/// <summary>
		/// The bool casts use Unity's existence test, so a destroyed switcher or slot counts as
		/// missing; a slot soldier that isn't a Soldier also yields null.
		/// </summary>
		private Soldier GetSelectedSoldier()
		{
			SoldierSlotsSwitcher soldierSwitcher = GetSoldierSwitcher();
			if ((bool)soldierSwitcher)
			{
				SoldierSlot currentObject = soldierSwitcher.CurrentObject;
				if ((bool)currentObject)
				{
					return currentObject.Soldier as Soldier;
				}
			}
			return null;
		}

		/// <summary>
		/// True when two filled slots at different indexes hold skills of the same name: slots [X,
		/// empty, X] give true, [X, empty, Y] give false.
		/// </summary>
		private bool IsCollectionHasSkillsToMerge(ISkillsCollection skillsCollection)
		{
			for (int i = 0; i < skillsCollection.SkillSlots.Count; i++)
			{
				SkillSlot skillSlot = skillsCollection.SkillSlots[i];
				if (skillSlot.IsEmpty)
				{
					continue;
				}
				for (int j = 0; j < skillsCollection.SkillSlots.Count; j++)
				{
					SkillSlot skillSlot2 = skillsCollection.SkillSlots[j];
					if (!skillSlot2.IsEmpty && skillSlot2.Index != skillSlot.Index)
					{
						bool sameSkill = skillSlot.Skill.Name == skillSlot2.Skill.Name;
						if (sameSkill)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the object tagged as the soldier switcher and returns its SoldierSlotsSwitcher
		/// component.
		/// </summary>
		private SoldierSlotsSwitcher GetSoldierSwitcher()
		{
			return GameObjectTag.GetObject(GameObjectTagName.SoldierSwitcher).GetComponent<SoldierSlotsSwitcher>();
		}
	}
}
