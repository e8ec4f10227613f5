/*
 * Presents a soldier's skill slots and the arsenal's skill slots as one index space. Indices below
 * Constants.ArsenalSlotsStartIndex go to the soldier's collection and all others go to the
 * arsenal's. Requests such as level-up, repair, sell and buy first synchronize skills for the
 * soldier and are then routed to the right owner. Swap, merge and move first check that any skill
 * landing in a soldier slot is allowed for the soldier's class and level. Both owners' events are
 * re-raised as the facade's own events. Dispose must be called when the facade is done with, to
 * synchronize skills and unsubscribe from both owners.
 */
namespace Dranera.PocketTroopers
{
	using System;
	using System.Linq;
	using Dranera.PocketTroopers.Common;
	using Dranera.PocketTroopers.Common.Configuration;
	using Dranera.PocketTroopers.Common.UserInterface.SkillWindow;

	#region SkillsCollectionFacade

	public sealed class SkillsCollectionsFacade
	{
		private readonly ISkillsCollectionOwner arsenalSkillsOwner;
		private readonly ISkillsCollectionOwner soldierSkillsOwner;
		private readonly ISkillsSynchronizer skillsSynchronizer;
		private readonly int soldierId;
		/// <summary>
		/// Used to check skill assignment rules and to look up skill rarity for analytics.
		/// </summary>
		private readonly GameConfigProvider cfg = new GameConfigProvider();

		public SkillsCollectionsFacade(Soldier soldier, ISkillsCollectionOwner arsenalSkillsOwner, ISkillsSynchronizer skillsSynchronizer)
		{
			soldierSkillsOwner = soldier;
			this.arsenalSkillsOwner = arsenalSkillsOwner;
			this.skillsSynchronizer = skillsSynchronizer;
			soldierId = soldier.Id;
			// Class and level are taken once at construction; later changes to the soldier are not
			// seen by the assignment checks.
			SoldierClass = soldier.Class;
			SoldierLevel = soldier.Level;

			AddEventHandlers();
		}

		public event Action<SkillOperationEventArgs> LevelUpSkillSucceded;
		public event Action<SkillSlot> SkillPurchased;
		public event Action SkillSold;
		public event Action ArsenalSkillsCollectionChanged;
		public event Action SoldiersSkillsCollectionChanged;

		public SoldierClass SoldierClass { get; private set; }
		public int SoldierLevel { get; private set; }

		private PlayerResources Resources
		{
			get { return GameContext.Game.Player.Resources; }
		}

		/// <summary>
		/// Synchronizes before unsubscribing. Removing the handlers also stops the owners, whose
		/// events reference them, from keeping this facade alive.
		/// </summary>
		public void Dispose()
		{
			SynchronizeSkills();
			RemoveEventHandlers();
		}

		/// <summary>
		/// Soldier slots come first, then arsenal slots, as one array.
		/// </summary>
		public int[] GetSlotsWaitingForSkills()
		{
			return soldierSkillsOwner.SkillsCollection.SlotsWaitingForSkill
				.Concat(arsenalSkillsOwner.SkillsCollection.SlotsWaitingForSkill).ToArray();
		}

		/// <summary>
		/// Every mutating request synchronizes first, so the owner acts on the current server-side
		/// state.
		/// </summary>
		public void LevelUpSkill(int slotIndex)
		{
			SynchronizeSkills();

			if (IsSoldierSlot(slotIndex))
			{
				soldierSkillsOwner.LevelUpSkillRequest(slotIndex);
			}
			else
			{
				arsenalSkillsOwner.LevelUpSkillRequest(slotIndex);
			}
		}

		public void MasterRepairRequest(int slotIndex)
		{
			SynchronizeSkills();

			if (IsSoldierSlot(slotIndex))
			{
				soldierSkillsOwner.MasterRepairRequest(slotIndex);
			}
			else
			{
				arsenalSkillsOwner.MasterRepairRequest(slotIndex);
			}
		}

		public void SelfRepairRequest(int slotIndex)
		{
			SynchronizeSkills();

			if (IsSoldierSlot(slotIndex))
			{
				soldierSkillsOwner.SelfRepairRequest(slotIndex);
			}
			else
			{
				arsenalSkillsOwner.SelfRepairRequest(slotIndex);
			}
		}

		public void SellSkillRequest(int slotIndex)
		{
			SynchronizeSkills();

			if (IsSoldierSlot(slotIndex))
			{
				soldierSkillsOwner.SendSellSkillRequest(slotIndex);
			}
			else
			{
				arsenalSkillsOwner.SendSellSkillRequest(slotIndex);
			}
		}

		/// <summary>
		/// Returns the owner's own result, so false means the buy request was not sent.
		/// </summary>
		public bool TrySendBySkillRequest(int slotIndex)
		{
			SynchronizeSkills();
			return IsSoldierSlot(slotIndex)
				? soldierSkillsOwner.TrySendBuySkillRequest(slotIndex)
				: arsenalSkillsOwner.TrySendBuySkillRequest(slotIndex);
		}

		/// <summary>
		/// A read-only query, so unlike the requests above it does not synchronize first.
		/// </summary>
		public bool IsSlotEmpty(int slotIndex)
		{
			return IsSoldierSlot(slotIndex)
				? soldierSkillsOwner.SkillsCollection.IsSlotEmpty(slotIndex)
				: arsenalSkillsOwner.SkillsCollection.IsSlotEmpty(slotIndex);
		}

		/// <summary>
		/// Either slot may come from the arsenal; the swap is still performed through the soldier's
		/// collection, with the two slot objects passed to it.
		/// </summary>
		public bool TrySwapSkills(int slotIndex1, int slotIndex2)
		{
			var slot1 = GetSlot(slotIndex1);
			var slot2 = GetSlot(slotIndex2);

			bool result = CanSwapSkills(slot1, slot2);
			if (result)
			{
				soldierSkillsOwner.SkillsCollection.SwapSkills(slot1, slot2);
			}

			return result;
		}

		/// <summary>
		/// Uses the same two-way check as a swap, since both skills may end up in the other slot.
		/// </summary>
		public SkillsMergeResult Merge(int sourceSkillSlotIndex, int destinationSkillSlotIndex)
		{
			var slot1 = GetSlot(sourceSkillSlotIndex);
			var slot2 = GetSlot(destinationSkillSlotIndex);

			bool possible = CanSwapSkills(slot1, slot2);
			if (possible)
			{
				return soldierSkillsOwner.SkillsCollection.Merge(slot1, slot2);
			}

			// On rejection both the before and after states are the unchanged slots.
			return new SkillsMergeResult(SkillsMergeResultType.Rejected, slot1, slot2, slot1, slot2);
		}

		/// <summary>
		/// Only the source skill is checked against the destination; the destination skill's move
		/// back is not checked here, unlike TrySwapSkills.
		/// </summary>
		public SkillMoveResult TryMoveSkill(int srcSlotIndex, int dstSlotIndex)
		{
			var srcSlot = GetSlot(srcSlotIndex);
			var dstSlot = GetSlot(dstSlotIndex);

			bool canMoveBothSkills = CanMoveSkill(srcSlot.Skill, dstSlotIndex);
			if (!canMoveBothSkills)
			{
				return SkillMoveResult.Rejected;
			}

			bool moved = soldierSkillsOwner.SkillsCollection.TryMoveSkill(srcSlot, dstSlot);
			// A successful move is reported as Swap; a refusal by the collection is reported as
			// Rejected, the same as a failed check.
			return moved ? SkillMoveResult.Swap : SkillMoveResult.Rejected;
		}

		public void SynchronizeSkills()
		{
			skillsSynchronizer.SynchronizeSkills(soldierId);
		}

		/// <summary>
		/// Level-up, purchase and sale share one handler for both owners, while collection changes
		/// are kept apart so subscribers can tell which collection changed.
		/// </summary>
		private void AddEventHandlers()
		{
			soldierSkillsOwner.LevelUpSkillSucceded += Owner_LevelUpSkillSucceded;
			soldierSkillsOwner.SkillPurchased += Owner_SkillPurchased;
			soldierSkillsOwner.SkillSold += Owner_SkillSold;
			soldierSkillsOwner.SkillsCollectionChanged += Soldiers_SkillsCollectionChanged;

			arsenalSkillsOwner.LevelUpSkillSucceded += Owner_LevelUpSkillSucceded;
			arsenalSkillsOwner.SkillPurchased += Owner_SkillPurchased;
			arsenalSkillsOwner.SkillSold += Owner_SkillSold;
			arsenalSkillsOwner.SkillsCollectionChanged += Arsenal_SkillsCollectionChanged;
		}

		private void RemoveEventHandlers()
		{
			soldierSkillsOwner.LevelUpSkillSucceded -= Owner_LevelUpSkillSucceded;
			soldierSkillsOwner.SkillPurchased -= Owner_SkillPurchased;
			soldierSkillsOwner.SkillSold -= Owner_SkillSold;
			soldierSkillsOwner.SkillsCollectionChanged -= Soldiers_SkillsCollectionChanged;

			arsenalSkillsOwner.LevelUpSkillSucceded -= Owner_LevelUpSkillSucceded;
			arsenalSkillsOwner.SkillPurchased -= Owner_SkillPurchased;
			arsenalSkillsOwner.SkillSold -= Owner_SkillSold;
			arsenalSkillsOwner.SkillsCollectionChanged -= Arsenal_SkillsCollectionChanged;
		}

		/// <summary>
		/// Each collection is indexed with the global slot index, so arsenal indices are not
		/// shifted back to zero here.
		/// </summary>
		private SkillSlot GetSlot(int slotIndex)
		{
			return IsSoldierSlot(slotIndex)
				? soldierSkillsOwner.SkillsCollection[slotIndex]
				: arsenalSkillsOwner.SkillsCollection[slotIndex];
		}

		private bool CanSwapSkills(SkillSlot slot1, SkillSlot slot2)
		{
			return CanMoveSkill(slot1.Skill, slot2.Index) && CanMoveSkill(slot2.Skill, slot1.Index);
		}

		/// <summary>
		/// Only moves into a soldier slot are restricted, and an empty slot (null skill) can always
		/// move; any skill may go into an arsenal slot.
		/// </summary>
		private bool CanMoveSkill(Skill skill, int destinationSlotIndex)
		{
			if (IsSoldierSlot(destinationSlotIndex) && skill != null)
			{
				return cfg.CanAssignSkill(SoldierClass, SoldierLevel, skill.Name);
			}

			return true;
		}

		private bool IsSoldierSlot(int slotIndex)
		{
			return slotIndex < Constants.ArsenalSlotsStartIndex;
		}

		/// <summary>
		/// Must run before Resources.SetResources: the spent amount is the old balance minus the
		/// new one, e.g. 50 held and 30 reported gives 20 stars spent.
		/// </summary>
		private void LogSkillLevelUp(SkillSlot skillSlot, int skillPoints)
		{
			int starsSpent = Resources.SkillPoints - skillPoints;
			AnalyticLogger.LogStarsSpent(AnalyticLogger.StarsSpentReason.SkillLevelUp, starsSpent);
			SkillName skillName = skillSlot.Skill.Name;
			SkillRarity skillRarity = cfg.GetSkillRarity(skillName);
			AnalyticLogger.LogSkillLevelUp(skillRarity, skillName, starsSpent);
		}
		#region Event Handlers

		private void Owner_LevelUpSkillSucceded(SkillOperationEventArgs e)
		{
			LogSkillLevelUp(e.SkillSlot, e.SkillPoints);
			// Applies the balances from the server response to the player's resources before
			// subscribers are told of the level-up.
			Resources.SetResources(e.Money, e.SkillPoints);
			OnLevelUpSkillSucceded(e);
		}

		private void Owner_SkillPurchased(SkillSlot skillSlot)
		{
			OnSkillPurchased(skillSlot);
		}

		private void Owner_SkillSold()
		{
			OnSkillSold();
		}

		private void Arsenal_SkillsCollectionChanged()
		{
			OnArsenalSkillsCollectionChanged();
		}

		private void Soldiers_SkillsCollectionChanged()
		{
			OnSoldiersSkillsCollectionChanged();
		}

		#endregion

		#region Raising events

		private void OnLevelUpSkillSucceded(SkillOperationEventArgs e)
		{
			var handler = LevelUpSkillSucceded;
			if (handler != null)
			{
				handler(e);
			}
		}

		private void OnSkillPurchased(SkillSlot skillSlot)
		{
			var handler = SkillPurchased;
			if (handler != null)
			{
				handler(skillSlot);
			}
		}

		private void OnSkillSold()
		{
			var handler = SkillSold;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnArsenalSkillsCollectionChanged()
		{
			var handler = ArsenalSkillsCollectionChanged;
			if (handler != null)
			{
				handler();
			}
		}

		private void OnSoldiersSkillsCollectionChanged()
		{
			var handler = SoldiersSkillsCollectionChanged;
			if (handler != null)
			{
				handler();
			}
		}

		#endregion
	}

	#endregion

	#region SkillsMergeResult
	/// <summary>
	/// Carries the outcome of a merge together with both slots before and after it, so the caller
	/// can update the two slots it shows.
	/// </summary>
	public sealed class SkillsMergeResult
	{
		public SkillsMergeResult(SkillsMergeResultType type, SkillSlot sourceSlotPreviousState,
			SkillSlot destinationSlotPreviousState, SkillSlot sourceSlotResultState, SkillSlot destinationSlotResultState)
		{
			Type = type;
			SourceSlotPreviousState = sourceSlotPreviousState;
			DestinationSlotPreviousState = destinationSlotPreviousState;
			SourceSlotResultState = sourceSlotResultState;
			DestinationSlotResultState = destinationSlotResultState;
		}

		public SkillsMergeResultType Type { get; private set; }
		public SkillSlot SourceSlotPreviousState { get; private set; }
		public SkillSlot DestinationSlotPreviousState { get; private set; }
		public SkillSlot SourceSlotResultState { get; private set; }
		public SkillSlot DestinationSlotResultState { get; private set; }
	}
	
	#endregion
}
