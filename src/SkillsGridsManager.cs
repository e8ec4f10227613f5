/*
 * Connects two drag-and-drop skill grids, an arsenal grid that is always present and an optional
 * soldier grid, to the skills model behind SkillsCollectionsFacade. Each skill view's drop, tap
 * and select events come here. Drops are turned into facade calls such as move, merge, swap or
 * sell, and the result of each call decides how views are refreshed, re-parented, tweened,
 * destroyed or hinted. Facade events and grid events feed back in: they rewire per-view handlers
 * whenever a grid's view list changes, open slot doors after a purchase and hide the progress
 * overlay after a sale. Dispose must be called to unhook every subscription made here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SkillsGridsManager
{
	/// <summary>
	/// Duration in seconds of the linear tween that slides a skill view into its slot.
	/// </summary>
	private const float EASING_TIME = 0.2f;

	private const int HINT_FONT_SIZE = 60;

	private const float HINT_DISAPPEARING_TIME = 0.2f;

	private const float HINT_APPEARING_TIME = 0.3f;

	private ArsenalGridView arsenalSkillsGrid;

	private SkillsGridView soldierSkillsGrid;

	private SkillsCollectionsFacade skillsCollections;

	private int soldierId;

	/// <summary>
	/// Supplies NewSkillPrice, the star cost of buying a skill into an empty slot.
	/// </summary>
	private readonly GameConfigProvider soldierConfiguration = new GameConfigProvider();

	private IList<SkillView> ArsenalSkillViews
	{
		get { return arsenalSkillsGrid.SkillViews; }
	}

	private IList<SkillView> SoldierSkillViews
	{
		get
		{
			// Without a soldier grid this returns a new empty list, so loops over soldier views do
			// nothing in arsenal-only mode.
			return (soldierSkillsGrid == null)
				? (new List<SkillView>())
				: soldierSkillsGrid.SkillViews;
		}
	}

	private PlayerResources Resources
	{
		get { return GameContext.Game.Player.Resources; }
	}

	private RewardedVideoController RewardedVideoController
	{
		get { return RewardedVideoController.Instance; }
	}

	public SkillsGridsManager(SkillsCollectionsFacade facade, ArsenalGridView arsenalSkillsGrid, SkillsGridView soldierSkillsGrid, int soldierId)
	{
		this.soldierId = soldierId;
		skillsCollections = facade;
		InitializeArsenalSkillsGrid(arsenalSkillsGrid);
		InitializeSoldierSkillsGrid(soldierSkillsGrid);
		AddSkillsCollectionsEventHandlers();
	}

	/// <summary>
	/// Arsenal-only mode: there is no soldier grid, and soldierId 0 is what taps later pass to
	/// BrokenSkill.
	/// </summary>
	public SkillsGridsManager(SkillsCollectionsFacade facade, ArsenalGridView arsenalSkillsGrid)
		: this(facade, arsenalSkillsGrid, null, 0)
	{
	}

	/// <summary>
	/// Unhooks the grid events, the per-view events and the facade events that the constructor and
	/// the rewiring methods attached.
	/// </summary>
	public void Dispose()
	{
		if (soldierSkillsGrid != null)
		{
			soldierSkillsGrid.SkillViewsUpdated -= SkillsGrid_SkillViewsUpdated;
			soldierSkillsGrid.SlotSelected -= SkillsGrid_SlotSelected;
		}

		arsenalSkillsGrid.SkillViewsUpdated -= ArsenalSkillsGrid_SkillViewsUpdated;
		RemoveSoldierSkillViewsEventHandlers();
		RemoveArsenalSkillViewsEventHandlers();
		RemoveSkillsCollectionsEventHandlers();
	}

	private void AddArsenalSkillViewsEventHandlers()
	{
		foreach (var view in ArsenalSkillViews)
		{
			view.Dropped += SkillView_Dropped;
			view.Tapped += SkillView_SkillTapped;
			view.Selected += SkillView_Selected;
		}
	}

	private void RemoveArsenalSkillViewsEventHandlers()
	{
		foreach (var view in ArsenalSkillViews)
		{
			view.Dropped -= SkillView_Dropped;
			view.Tapped -= SkillView_SkillTapped;
			view.Selected -= SkillView_Selected;
		}
	}

	private void AddSoldierSkillViewsEventHandlers()
	{
		foreach (var view in SoldierSkillViews)
		{
			view.Dropped += SkillView_Dropped;
			view.Tapped += SkillView_SkillTapped;
			view.Selected += SkillView_Selected;
		}
	}

	private void RemoveSoldierSkillViewsEventHandlers()
	{
		foreach (var view in SoldierSkillViews)
		{
			view.Dropped -= SkillView_Dropped;
			view.Tapped -= SkillView_SkillTapped;
			view.Selected -= SkillView_Selected;
		}
	}

	private void UpdateArsenalSkillViewsEventHandlers()
	{
		// Removing before re-adding keeps each view subscribed once, so a view that was already
		// wired does not fire its handlers twice.
		RemoveArsenalSkillViewsEventHandlers();
		AddArsenalSkillViewsEventHandlers();
	}

	private void UpdateSoldierSkilllViewsEventHandlers()
	{
		RemoveSoldierSkillViewsEventHandlers();
		AddSoldierSkillViewsEventHandlers();
	}

	private void AddSkillsCollectionsEventHandlers()
	{
		skillsCollections.SkillPurchased += Skills_SkillPurchaseSucceeded;
		skillsCollections.SkillSold += Skills_SkillSold;
		skillsCollections.LevelUpSkillSucceded += Skills_LevelUpSkillSucceded;
		skillsCollections.ArsenalSkillsCollectionChanged += Skills_ArsenalSkillsCollectionsChanged;
		skillsCollections.SoldiersSkillsCollectionChanged += Skills_SoldiersSkillsCollectionChanged;
	}

	private void RemoveSkillsCollectionsEventHandlers()
	{
		skillsCollections.SkillPurchased -= Skills_SkillPurchaseSucceeded;
		skillsCollections.SkillSold -= Skills_SkillSold;
		skillsCollections.LevelUpSkillSucceded -= Skills_LevelUpSkillSucceded;
		skillsCollections.ArsenalSkillsCollectionChanged -= Skills_ArsenalSkillsCollectionsChanged;
		skillsCollections.SoldiersSkillsCollectionChanged -= Skills_SoldiersSkillsCollectionChanged;
	}

	private void InitializeSoldierSkillsGrid(SkillsGridView soldierSkillsGrid)
	{
		// Tested through the grid type's implicit bool conversion; when it is false,
		// soldierSkillsGrid stays null and every soldier-side branch is skipped.
		if (soldierSkillsGrid)
		{
			this.soldierSkillsGrid = soldierSkillsGrid;
			this.soldierSkillsGrid.SkillViewsUpdated += SkillsGrid_SkillViewsUpdated;
			this.soldierSkillsGrid.SlotSelected += SkillsGrid_SlotSelected;
			AddSoldierSkillViewsEventHandlers();
		}
	}

	private void InitializeArsenalSkillsGrid(ArsenalGridView arsenalSkillsGrid)
	{
		this.arsenalSkillsGrid = arsenalSkillsGrid;
		this.arsenalSkillsGrid.SkillViewsUpdated += ArsenalSkillsGrid_SkillViewsUpdated;
		AddArsenalSkillViewsEventHandlers();
	}

	private void CloseDoors(int slotIndex)
	{
		soldierSkillsGrid.CloseDoors(slotIndex);
	}

	private void OpenDoors(SkillSlot skillSlot)
	{
		soldierSkillsGrid.OpenDoors(skillSlot);
	}

	private void DestroySkillView(SkillView skillView)
	{
		// Handlers are detached before the grids change their view lists and re-attached after, so
		// the destroyed view ends up with no handlers and the remaining views keep theirs.
		RemoveArsenalSkillViewsEventHandlers();
		RemoveSoldierSkillViewsEventHandlers();

		// Either grid may hold the view, so both are asked to destroy it.
		arsenalSkillsGrid.TryDestroySkillView(skillView);
		if (soldierSkillsGrid)
		{
			soldierSkillsGrid.TryDestroySkillView(skillView);
		}

		AddSoldierSkillViewsEventHandlers();
		AddArsenalSkillViewsEventHandlers();
	}

	private Transform GetSkillSlotTransform(int sourceSlotIndex)
	{
		Transform skillSlotViewTransform;
		// Looks in the soldier grid first and falls back to the arsenal grid; if neither finds the
		// index, the result is whatever the last TryGet call wrote to the out parameter.
		if (soldierSkillsGrid != null)
		{
			if (!soldierSkillsGrid.TryGetSkillSlotViewTransform(sourceSlotIndex, out skillSlotViewTransform))
			{
				arsenalSkillsGrid.TryGetSkillSlotViewTransform(sourceSlotIndex, out skillSlotViewTransform);
			}
		}
		else
		{
			arsenalSkillsGrid.TryGetSkillSlotViewTransform(sourceSlotIndex, out skillSlotViewTransform);
		}

		return skillSlotViewTransform;
	}

	private SkillView GetSkillView(int slotIndex)
	{
		// Soldier slots are checked first; if no grid has the index, an error is logged and null
		// is returned.
		if (soldierSkillsGrid != null && soldierSkillsGrid.HasSlotWithIndex(slotIndex))
		{
			return SoldierSkillViews.FirstOrDefault(view => view.Skill.SkillSlot != null &&
				view.Skill.SkillSlot.Index == slotIndex);
		}

		if (arsenalSkillsGrid.HasSlotWithIndex(slotIndex))
		{
			return ArsenalSkillViews.FirstOrDefault(view => view.Skill.SkillSlot != null &&
				view.Skill.SkillSlot.Index == slotIndex);
		}

		Logger.LogError(String.Format("Can't find skill in slot with index {0}.", slotIndex), "SKILLS");
		return null;
	}

	private void HideSkillsHighlight()
	{
		for (int i = 0; i < SoldierSkillViews.Count; i++)
		{
			SkillView skillView = SoldierSkillViews[i];
			skillView.HideHighlight();
		}

		for (int i = 0; i < ArsenalSkillViews.Count; i++)
		{
			SkillView skillView = ArsenalSkillViews[i];
			skillView.HideHighlight();
		}
	}

	private void MoveSkill(Transform skill, Transform slot)
	{
		// Re-parenting first means the tween only has to bring the local position to zero to
		// centre the view on its new slot.
		skill.parent = slot;

		Hashtable tweenParams = new Hashtable()
		{
			{ "position", Vector3.zero },
			{ "easetype", iTween.EaseType.linear },
			{ "oncomplete", "OnTweenCompleted" },
			{ "oncompletetarget", skill.gameObject },
			{ "islocal", true },
			{ "time", EASING_TIME }
		};

		iTween.MoveTo(skill.gameObject, tweenParams);
	}

	private void ReturnSkillViewToPlace(SkillView skillView)
	{
		skillView.Show();

		// Uses the skill's current SlotIndex, so the view goes back to wherever the model now
		// places it.
		Transform skillsSlotTransform = GetSkillSlotTransform(skillView.Skill.SlotIndex);

		MoveSkill(skillView.transform, skillsSlotTransform);
	}

	private void SellSkill(Skill skill)
	{
		// Skills without a slot are ignored. Otherwise the progress overlay shown here stays up
		// until the facade raises SkillSold, which Skills_SkillSold handles.
		if (skill.SkillSlot != null)
		{
			ProgressHUD.Instance.Show();
			AnalyticLogger.LogSkillSold(skill.Level, skill.Name.ToString());
			AnalyticLogger.LogStarsIncome(AnalyticLogger.StarsIncomeType.SkillSold, skill.GetSellPrice());
			skillsCollections.SellSkillRequest(skill.SkillSlot.Index);
		}
	}

	private void TryBuySkillAtSlot(int slotIndex)
	{
		// The price is always in stars. When the player has enough, the buy request is sent and
		// the slot doors close once it goes out; Skills_SkillPurchaseSucceeded opens them again.
		Price price = new Price(PriceType.Stars, soldierConfiguration.NewSkillPrice);

		if (Resources.CanCoverPrice(price))
		{
			if (TryBuySkillAtSlot(skillsCollections, slotIndex))
			{
				CloseDoors(slotIndex);
			}
		}
		else
		{
			// When stars are short, the dialog's accept path runs ResourceBuyAcceptedHandler,
			// which acquires the resource and then retries the purchase for the same slot.
			var handler = new System.Action<BuyResourceAcceptedEventArgs>((e) => ResourceBuyAcceptedHandler(e, skillsCollections, slotIndex));
			PopupManager.ShowCannotCoverPriceDialog(price, handler);
		}
	}

	private void ShowRepairSkillPopup(BrokenSkill skill)
	{
		// After a repair, the slot's view is refreshed and the merge effect plays on it.
		var handler = new Action<SkillSlot>(slot =>
		{
			UpdateSkillSlotView(slot);

			ShowSlotFX(slot.Index);
		});

		PopupManager.ShowSkillRepair(skillsCollections, skill, handler, RewardedVideoController.IsAdRepairAvailable);
	}

	private void ShowSellSkillPopup(SkillView skillView)
	{
		// The view stays hidden while the dialog is open; SkillSellOfferEventHandler either sells
		// and destroys it or shows it again and returns it to its slot.
		skillView.Hide();

		Action<DialogResult> skillSellOfferResultDelegate = delegate (DialogResult result)
		{
			SkillSellOfferEventHandler(skillView, result);
		};

		Skill skill = skillView.Skill;
		int sellPrice = skill.GetSellPrice();
		string translation = Loc.GetTranslation("PopupConfirm", "SellSkillMessage");
		string skillName = LocUtils.Skill.GetSkillName(skill.Name);
		// The localized template receives the skill name as argument 0 and the sell price as
		// argument 1.
		string message = String.Format(translation, skillName, sellPrice);
		string title = Loc.GetTranslation("PopupConfirm", "SellStatTitle");
		string defaultSellButton = Loc.GetTranslation("PopupConfirm", "DefaultSellButton");

		PopupManager.ShowActionConfirmationDialog(title, message,
			defaultSellButton, skillSellOfferResultDelegate, ConfirmPopupIcon.Alert);
	}

	private void ShowSkillsHighlight(Skill skill, IEnumerable<SkillView> collectionSkillViews)
	{
		foreach (var view in collectionSkillViews)
		{
			// Only views whose skill the selected skill can merge with are highlighted, showing
			// valid drop targets.
			if (skill.CanMerge(view.Skill))
			{
				view.ShowHighlight();
			}
		}
	}

	private void ShowSlotFX(int slotIndex)
	{
		if (soldierSkillsGrid != null)
		{
			// As with the slot lookup, the soldier grid gets the first try and the arsenal grid is
			// the fallback.
			if (!soldierSkillsGrid.TryShowMergeSkillFX(slotIndex))
			{
				arsenalSkillsGrid.TryShowMergeSkillFX(slotIndex);
			}
		}
		else
		{
			arsenalSkillsGrid.TryShowMergeSkillFX(slotIndex);
		}
	}

	private void SyncronizeSkillWithGrids(SkillView skillView, int oldSlotIndex)
	{
		// Read after the model has changed. Example: a skill moved from slot 5 to slot 7 gets
		// removed from both grids and added to whichever grid owns slot 7. If the index is still
		// 5, nothing happens.
		int skillViewSlotIndex = skillView.Skill.SlotIndex;
		if (skillViewSlotIndex != oldSlotIndex)
		{
			RemoveSkillFromGrids(skillView);
			AddSkillToGrid(skillView, skillViewSlotIndex);
		}
	}

	private void AddSkillToGrid(SkillView skillView, int newSlotIndex)
	{
		// The soldier grid takes precedence; if neither grid has the slot, the view is left out of
		// both lists.
		if (soldierSkillsGrid != null && soldierSkillsGrid.HasSlotWithIndex(newSlotIndex))
		{
			soldierSkillsGrid.AddSkillView(skillView);
		}
		else if (arsenalSkillsGrid.HasSlotWithIndex(newSlotIndex))
		{
			arsenalSkillsGrid.AddSkillView(skillView);
		}
	}

	private void RemoveSkillFromGrids(SkillView skillView)
	{
		if (soldierSkillsGrid != null)
		{
			soldierSkillsGrid.RemoveSkillView(skillView);
		}

		arsenalSkillsGrid.RemoveSkillView(skillView);
	}

	private bool TryBuySkillAtSlot(SkillsCollectionsFacade currentSkillsCollectionsFacade, int slotIndex)
	{
		return currentSkillsCollectionsFacade.TrySendBySkillRequest(slotIndex);
	}

	private void UpdateSkillSlotView(SkillSlot skillSlot)
	{
		SkillView skillView = GetSkillView(skillSlot.Index);
	    skillView.UpdateView();
	}

	private bool IsSkillAvailable(Skill skill)
	{
		SoldierClass soldierClass = skillsCollections.SoldierClass;
		SkillName skillName = skill.Name;
		bool canUseSkill = soldierClass.CanUseSkill(skillName);
		// Both conditions must hold. For example, a skill that needs soldier level 5 is
		// unavailable at level 4 even when the class can use it.
		return canUseSkill && !(skillsCollections.SoldierLevel < skillName.GetRequiredSoldierLevel(soldierClass));
	}

	private void DropSkill(SkillDroppedEventArgs e)
	{
		// Clears the merge highlights that SkillView_Selected set when the drag started.
		HideSkillsHighlight();

		switch (e.DropTarget)
		{
			case SkillViewDropTarget.Skill:
				DropToSkill(e);
				break;
			case SkillViewDropTarget.Slot:
				HandleDropToSlot(e);
				break;
			case SkillViewDropTarget.SkillsGrid:
				// Dropped on a grid but not on a slot or skill: the view just slides back to the
				// slot it came from.
				Transform skillsSlotTransform = GetSkillSlotTransform(e.DroppedSkillSlotIndex);
				MoveSkill(e.DroppedSkillView.transform, skillsSlotTransform);
				break;
			case SkillViewDropTarget.Emptiness:
				// Dropped outside any grid: this is treated as an offer to sell the skill.
				ShowSellSkillPopup(e.DroppedSkillView);
				break;
		}
	}

	private void HandleDropToSlot(SkillDroppedEventArgs e)
	{
		int destinationSlotIndex = e.DestinationSlotIndex;
		Transform sourceSlotTransform = GetSkillSlotTransform(e.DroppedSkillSlotIndex);

		// A destination in the facade's waiting list is refused, and the view slides back to its
		// source slot with no model change.
		if (skillsCollections.GetSlotsWaitingForSkills().Contains(e.DestinationSlotIndex))
		{
			MoveSkill(e.DroppedSkillView.transform, sourceSlotTransform);
			return;
		}

		// An empty destination, or the view's own slot, is a plain move; an occupied slot is
		// handled as a merge attempt.
		if (skillsCollections.IsSlotEmpty(destinationSlotIndex) || e.DroppedSkillSlotIndex == destinationSlotIndex)
		{
			DropToSlot(e);
		}
		else
		{
			DropToSkill(e);
		}
	}

	private void DropToSlot(SkillDroppedEventArgs e)
	{
		SkillMoveResult moveResult = skillsCollections.TryMoveSkill(e.DroppedSkillSlotIndex, e.DestinationSlotIndex);

		// The target is chosen from the move result: the destination on Moved, otherwise the
		// source, so a refused move snaps the view back.
		int skillViewIndex = moveResult == SkillMoveResult.Moved ? e.DestinationSlotIndex : e.DroppedSkillSlotIndex;
		Transform skillSlotTransform = GetSkillSlotTransform(skillViewIndex);

		switch (moveResult)
		{
			case SkillMoveResult.Moved:
				// The old index is passed so the view can be transferred between grid lists when
				// the model put it in a new slot.
				SyncronizeSkillWithGrids(e.DroppedSkillView, e.DroppedSkillSlotIndex);
				break;
			case SkillMoveResult.Rejected:
				// A rejected move shows why the skill is unavailable; other non-moved results only
				// snap the view back.
				ShowSkillUnavailableHint(e.DroppedSkillView.Skill.Name);
				break;
		}

		MoveSkill(e.DroppedSkillView.transform, skillSlotTransform);
	}

	private void DropToSkill(SkillDroppedEventArgs e)
	{
		// The destination view is found by slot index before Merge runs, and the handlers below
		// receive that view.
		SkillView destinationSkillView = GetSkillView(e.DestinationSlotIndex);
		SkillsMergeResult mergeResult = skillsCollections.Merge(e.DroppedSkillSlotIndex, e.DestinationSlotIndex);

		switch (mergeResult.Type)
		{
			case SkillsMergeResultType.Partial:
				HandlePartialSkillMerge(e.DroppedSkillView, destinationSkillView, mergeResult);
				break;
			case SkillsMergeResultType.Full:
				HandleFullSkillMerge(e.DroppedSkillView, destinationSkillView, mergeResult);
				break;
			case SkillsMergeResultType.Failed:
				HandleSkillMergeFailure(e.DroppedSkillView, destinationSkillView, mergeResult);
				break;
			case SkillsMergeResultType.Rejected:
				HandleSkillMergeReject(e.DroppedSkillView, destinationSkillView);
				break;
		}
	}

	private void HandlePartialSkillMerge(SkillView droppedSkillView, SkillView destinationSlotSkillView, SkillsMergeResult mergeResult)
	{
		// The source slot comes from the state captured before the merge, so the dropped view
		// returns to where it started.
		Transform sourceSlotTransform = GetSkillSlotTransform(mergeResult.SourceSlotPreviousState.Index);

		droppedSkillView.UpdateView();
		destinationSlotSkillView.UpdateView();
		MoveSkill(droppedSkillView.transform, sourceSlotTransform);
		ShowHintOnGrid(destinationSlotSkillView.transform,
			Constants.Colors.ORANGE, "SkillsMergeMaxLevel", HINT_APPEARING_TIME);
	}

	private void HandleFullSkillMerge(SkillView droppedSkillView, SkillView destinationSlotSkillView, SkillsMergeResult mergeResult)
	{
		destinationSlotSkillView.UpdateView();
		ShowSlotFX(destinationSlotSkillView.Skill.SlotIndex);
		// The dropped skill was fully absorbed, so its view is destroyed, and the destination view
		// shows the merged skill.
		DestroySkillView(droppedSkillView);
		ShowFullSkillMergeHint(destinationSlotSkillView.transform, destinationSlotSkillView.Skill,
			mergeResult.DestinationSlotPreviousState, mergeResult.SourceSlotPreviousState);
	}

	private void HandleSkillMergeFailure(SkillView droppedSkillView, SkillView destinationSlotSkillView, SkillsMergeResult mergeResult)
	{
		// The source transform and both indices are captured before the swap, because
		// TrySwapSkills can change each skill's SlotIndex.
		Transform sourceSlotTransform = GetSkillSlotTransform(mergeResult.SourceSlotPreviousState.Index);
		int droppedSkillViewSlotIndex = droppedSkillView.Skill.SlotIndex;
		int destinationSkillViewSlotIndex = destinationSlotSkillView.Skill.SlotIndex;
		skillsCollections.TrySwapSkills(droppedSkillViewSlotIndex, destinationSkillViewSlotIndex);
		Transform destinationSlotTransform = GetSkillSlotTransform(destinationSkillViewSlotIndex);
		// Each view's new index is compared with its captured old one, moving the views between
		// grid lists when a swap crossed grids.
		SyncronizeSkillWithGrids(droppedSkillView, droppedSkillViewSlotIndex);
		SyncronizeSkillWithGrids(destinationSlotSkillView, destinationSkillViewSlotIndex);
		// The views then cross over: the dropped one goes to the destination slot and the
		// destination one goes to the source slot.
		MoveSkill(droppedSkillView.transform, destinationSlotTransform);
		destinationSlotSkillView.MoveWidgetForward();
		MoveSkill(destinationSlotSkillView.transform, sourceSlotTransform);
	}

	private void HandleSkillMergeReject(SkillView droppedSkillView, SkillView destinationSlotSkillView)
	{
		ReturnSkillViewToPlace(droppedSkillView);
		// The destination skill is checked before the dropped one, so at most one hint appears.
		if (!IsSkillAvailable(destinationSlotSkillView.Skill))
		{
			ShowSkillUnavailableHint(destinationSlotSkillView.Skill.Name);
		}
		else if (!IsSkillAvailable(droppedSkillView.Skill))
		{
			ShowSkillUnavailableHint(droppedSkillView.Skill.Name);
		}
	}

	private void ShowFullSkillMergeHint(Transform hintPivot, Skill destinationSlotSkill,
		SkillSlot destinationSlotPreviousState, SkillSlot sourceSlotPreviousState)
	{
		// A skill at max level gets only the max-level hint; the level-up and remaining-stars
		// hints are skipped.
		if (destinationSlotSkill.IsMaxLevel)
		{
			ShowHintOnGrid(hintPivot, Constants.Colors.ORANGE, "SkillsMergeMaxLevel", HINT_APPEARING_TIME);
		}
		else
		{
			// It is a level-up only when the result beats both previous levels. Example: previous
			// levels 2 and 3 with result 3 gives no level-up hint, while result 4 gives one.
			bool isLevelUp = destinationSlotSkill.Level > Math.Max(destinationSlotPreviousState.Skill.Level, sourceSlotPreviousState.Skill.Level);
			if (isLevelUp)
			{
				ShowHintOnGrid(hintPivot, Constants.Colors.LIGHT_GREEN, "SkillsMergeLevelUp", HINT_APPEARING_TIME);
			}

			int overweightAtCurrentLevel = destinationSlotSkill.GetOverweightAtCurrentLevel();
			// This can show alongside the level-up hint; it appears faster (0.15 s) and reports
			// the weight still needed for the next level.
			if (overweightAtCurrentLevel > 0)
			{
				int weightLeft = destinationSlotSkill.GetWeightRequiredToNextLevel();
				ShowHintOnGrid(hintPivot, Constants.Colors.WHITE, "SkillsMergeStarsLeft", 0.15f, weightLeft);
			}
		}
	}

	private void ShowSkillUnavailableHint(SkillName skillName)
	{
		string soldierClassName = LocUtils.SoldierInfo.GetSoldierClassName(skillsCollections.SoldierClass);
		string hint;

        SoldierClass soldierClass = skillsCollections.SoldierClass;
        // If the class can use the skill, the block must be the soldier's level, so the hint
        // includes the required level; otherwise the hint names the class as the reason.
        if (soldierClass.CanUseSkill(skillName))
		{
			int requiredLevel = skillName.GetRequiredSoldierLevel(soldierClass);
			hint = Loc.GetFormatedTranslation("Hints", "SkillCannotBeUsedBySoldierWithSmallLavel",
				soldierClassName, requiredLevel);
		}
		else
		{
            hint = Loc.GetFormatedTranslation("Hints", "SkillCannotBeUsedByClass", soldierClassName);
        }

        UIHintController.Instance.ShowHint(hint, Constants.Colors.WHITE);
	}

	private void ShowHintOnGrid(Transform pivot, Color hintColor, string hintKey, float appearingTime, params object[] formatParams)
	{
		string localizedMessage = Loc.GetTranslation("Hints", hintKey);
		// formatParams fill the placeholders in the localized template, as with the remaining
		// weight in the stars-left hint.
		string hintText = String.Format(localizedMessage, formatParams);
		UIHintController.Instance.ShowHint(pivot, hintText, hintColor, HINT_FONT_SIZE, appearingTime, HINT_DISAPPEARING_TIME);
	}

	#region Event handlers
	private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e,
		SkillsCollectionsFacade currentSkillsCollectionsFacade, int desiredSlotIndex)
	{
		Shop shop = GameContext.Game.Shop;
		ShopProduct resourceAcquiringProduct = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);

		// Once the product is acquired, the binding calls the facade overload directly, retrying
		// the purchase for the same slot.
		var resolveHandler = new Action(() => TryBuySkillAtSlot(currentSkillsCollectionsFacade, desiredSlotIndex));
		var aqcuiringBinding = new ProductAcquiringBinding(resourceAcquiringProduct, resolveHandler);
		// The doors close before the acquisition runs, not after a successful request as in the
		// direct purchase path.
		CloseDoors(desiredSlotIndex);
		aqcuiringBinding.Execute();
	}

	private void SkillSellOfferEventHandler(SkillView skillView, DialogResult result)
	{
		if (result == DialogResult.Ok)
		{
			// The sale is requested before the view is destroyed, while skillView.Skill is still
			// read from the view.
			SellSkill(skillView.Skill);
			DestroySkillView(skillView);
		}
		else
		{
			ReturnSkillViewToPlace(skillView);
		}
	}

	private void Skills_LevelUpSkillSucceded(SkillOperationEventArgs e)
	{
		UpdateSkillSlotView(e.SkillSlot);
	}

	/// <summary>
	/// When a facade collection changes, the per-view handlers are rewired so that new views are
	/// wired too.
	/// </summary>
	private void Skills_ArsenalSkillsCollectionsChanged()
	{
		UpdateArsenalSkillViewsEventHandlers();
	}

	private void Skills_SoldiersSkillsCollectionChanged()
	{
		UpdateSoldierSkilllViewsEventHandlers();
	}

	/// <summary>
	/// A grid rebuilding its view list is answered the same way, by rewiring that grid's view
	/// handlers.
	/// </summary>
	private void ArsenalSkillsGrid_SkillViewsUpdated()
	{
		UpdateArsenalSkillViewsEventHandlers();
	}

	private void SkillsGrid_SkillViewsUpdated()
	{
		UpdateSoldierSkilllViewsEventHandlers();
	}

	private void Skills_SkillPurchaseSucceeded(SkillSlot skillSlot)
	{
		OpenDoors(skillSlot);
	}

	private void Skills_SkillSold()
	{
		// Closes the progress overlay that SellSkill opened.
		ProgressHUD.Instance.Hide();
	}

	private void SkillView_Dropped(SkillDroppedEventArgs e)
	{
		DropSkill(e);
	}

	private void SkillView_Selected(Skill skill)
	{
		// Previous highlights are cleared first, so only merge targets for the newly selected
		// skill stay lit.
		HideSkillsHighlight();
		ShowSkillsHighlight(skill, SoldierSkillViews);
		ShowSkillsHighlight(skill, ArsenalSkillViews);
	}

	private void SkillView_SkillTapped(Skill skill)
	{
		// Uses the soldierId given to the constructor, which is 0 in arsenal-only mode.
		SkillTapped(skill, soldierId);
	}

	private void SkillTapped(Skill skill, int soldierId)
	{
		HideSkillsHighlight();
		// Broken skills open the repair popup, bound to this soldier's id; all other skills open
		// the info popup.
		if (skill.IsBroken)
		{
			ShowRepairSkillPopup(new BrokenSkill(soldierId, skill));
		}
		else
		{
			PopupManager.ShowSkillInfo(skill, skillsCollections);
		}
	}

	private void SkillsGrid_SlotSelected(int slotIndex)
	{
		// Selecting a slot in the soldier grid starts a purchase for that slot, priced in stars.
		TryBuySkillAtSlot(slotIndex);
	}

	#endregion
}
