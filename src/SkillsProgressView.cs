/*
 * Shows a scrollable list of SkillsProgressListItem rows: which skills the soldier's class can
 * gain at which level, with the current level's row highlighted. A slider-driven background tracks
 * the next higher row. Setup builds rows from the class skill configs with a positive DropWeight,
 * either one row per level or one row for all levels up to the soldier's plus one per higher
 * level. Show and Hide switch visibility by moving the scroll panel between two depths and
 * toggling the scroller's collider. Update refreshes the background only while the panel sits at
 * the visible depth. Setup(ISoldier, bool) must run before the first Show, because Initialize
 * reads the stored soldier.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

/// <summary>
/// Component, which represents grouped list of items, visualizing soldier skills, 
/// based on his level and inventory slot, which he occupies.
/// </summary>
public sealed class SkillsProgressView : MonoBehaviour
{

	/// <summary>
	/// The depth doubles as the visibility flag (Update compares it with visibleViewPanelDepth), so
	/// the two depths must differ.
	/// </summary>
	[SerializeField]
	private int hiddenViewPanelDepth = -5;


	[SerializeField]
	private int visibleViewPanelDepth = 3;

	[SerializeField]
	private UIScrollView scrollView;

	[SerializeField]
	private UITransition animatedTransiton;

	[SerializeField]
	private UISlider slidingBackground;

	[SerializeField]
	private UIDragScrollView scroller;

	[SerializeField]
	private GameObject scrollViewItemPrefab;


	[SerializeField]
	private List<SkillsProgressListItem> items;

	[SerializeField]
	private bool resetOnDisable;

	/// <summary>
	/// Set by the first Show, so later Shows skip the reposition with spring strength 1000.
	/// </summary>
	private bool isInitialized;
	private UITable scrollViewTable;
	private ISoldier soldier;
	private Transform tableHighestChild;
	private SkillsProgressListItem currentLevelItem;
	/// <summary>
	/// Height of the slider's foreground widget, read once in Awake; UpdateSlidingBackground
	/// divides by it to get the slider value.
	/// </summary>
	private float totalSlidingDistance;

	void Awake()
	{
		scrollViewTable = scrollView.GetComponentInChildren<UITable>();
		// Alphabetic sorting orders rows by GameObject name, which is why rows carry zero-padded
		// level names.
		scrollViewTable.sorting = UITable.Sorting.Alphabetic;
		if (!scrollViewTable)
		{
			throw new MissingComponentException("Skills progress scroll view must have UITable as child!");
		}
		if (scroller.GetComponent<Collider>() == null)
		{
			throw new MissingReferenceException("Scroller must have collider attached for correct work of the scroll view!");
		}

		totalSlidingDistance = slidingBackground.foregroundWidget.localSize.y;

	}
	void Update()
	{
		if (scrollView.panel.depth == visibleViewPanelDepth)
		{
			UpdateSlidingBackground();
		}
	}
	void OnEnable()
	{
		scrollView.Press(true);
	}
	void OnDisable()
	{
		if (resetOnDisable)
		{
			// A drag amount of 0, 0 puts the scroll back at its start when resetOnDisable is set.
			scrollView.SetDragAmount(0, 0, false);
		}
	}
	public void Show()
	{
		if (!isInitialized)
		{
			Initialize();
		}
		scrollView.panel.depth = visibleViewPanelDepth;
		// The scroller takes drags only while its collider is enabled; Hide disables it again.
		scroller.GetComponent<Collider>().enabled = true;

		UpdateSlidingBackground();
	}
	public void Hide()
	{
		slidingBackground.value = 0;
		scrollView.panel.depth = hiddenViewPanelDepth;
		scroller.GetComponent<Collider>().enabled = false;
	}
	public void Setup(ISoldier soldier, bool showEachLevelSeparately)
	{
		// Order matters: rows must exist and be active before InitializeItems fills them by index,
		// and Setup() then searches only active rows for the soldier's level.
		this.soldier = soldier;
		var skillDropConfigurations = GetAvailableSkillsConfigs(soldier);
		List<int> levelsWithNewSkills = GetLevelsWithNewSkills(skillDropConfigurations);
		int requiredNumberOfItems = GetRequiredNumberOfItems(levelsWithNewSkills, showEachLevelSeparately);
		SetupScrollViewItems(requiredNumberOfItems);
		InitializeItems(skillDropConfigurations, levelsWithNewSkills, showEachLevelSeparately);
		Setup();
		RepositionItems(10);
	}
	private void Initialize()
	{
		Setup();
		RepositionItems(1000);
		isInitialized = true;
	}
	private void Setup()
	{
		scrollView.Press(true);
		scrollView.StopScrolling();

		GameConfigProvider configProvider = new GameConfigProvider();
		// The level comes from experience through the config, while row grouping uses
		// soldier.Level.
		int soldierLevel = configProvider.GetLevel(soldier.Experience);
		currentLevelItem = GetItemWithSameLevelOrLess(soldierLevel);
		currentLevelItem.Highlight();
		// Only the alpha is cleared, so the current row's line stays active.
		currentLevelItem.SetVisibleDividingLine(false);
	}
	private void RepositionItems(float springStrength = 10)
	{
		// Grid or Table onReposition delegate can be used for these operations but it leads to several reposition calls
		tableHighestChild = GetScrollTableHighestChild();
		scrollView.ScrollItemToOrigin(0, springStrength);
		animatedTransiton.Hide(true);
		animatedTransiton.Show(false);
		scrollViewTable.Reposition();
	}
	private void UpdateSlidingBackground()
	{
		var scrollViewPanel = scrollView.panel;
		var scrollViewTransform = scrollViewPanel.cachedTransform;
		// Targets the nearest row above the current level. With no such row, for example when the
		// soldier is at the highest listed level, the slider is set to 1.
		var itemForDestinationsCalculations = GetItemWithBiggerLevel(currentLevelItem.LevelGroup);

		float interpolatedValue;
		if (itemForDestinationsCalculations)
		{
			var itemForDestinationsCalculationsTransform = itemForDestinationsCalculations.transform;
			Vector3 destinationPointRelatedToScrollView = scrollViewTransform.InverseTransformPoint(itemForDestinationsCalculationsTransform.position);
			destinationPointRelatedToScrollView += scrollViewTransform.InverseTransformDirection(new Vector3(0, tableHighestChild.position.y, 0));
			Vector4 backgroundFrameForeground = scrollViewPanel.finalClipRegion;
			float scrollViewMinEdge = backgroundFrameForeground.y;
			// Example: total 400, destination y -100 and padding y 20 give 200 - (-100 + 10) =
			// 290. With clip y 0 the slider value is 290 / 400 = 0.725; results outside 0..1 are
			// clamped.
			float backgroundIndent = totalSlidingDistance / 2f - (destinationPointRelatedToScrollView.y + scrollViewTable.padding.y / 2f);
			float resultSlidingDistance = scrollViewMinEdge + backgroundIndent;
			interpolatedValue = Mathf.Clamp01(resultSlidingDistance / totalSlidingDistance);
		}
		else
		{
			interpolatedValue = 1;
		}
		slidingBackground.value = interpolatedValue;
	}
	private IList<SkillDropConfig> GetAvailableSkillsConfigs(ISoldier soldier)
	{
		GameConfigProvider configProvider = new GameConfigProvider();
		var soldierClassConfiguration = configProvider.GetSoldierClassConfig(soldier.Class);
		var allSoldierClassSkillConfigs = soldierClassConfiguration.AvailableSkills;
		List<SkillDropConfig> availableSkillConfigs = new List<SkillDropConfig>(allSoldierClassSkillConfigs.Count);
		foreach (var skillDropConfiguration in allSoldierClassSkillConfigs)
		{
			// Configs with DropWeight 0 or less are left out, so they never produce a row or a
			// level.
			if (skillDropConfiguration.DropWeight > 0)
			{
				availableSkillConfigs.Add(skillDropConfiguration);
			}
		}
		return availableSkillConfigs;
	}
	private int GetRequiredNumberOfItems(ICollection<int> levelsWithNewSkills, bool showEachLevelSeparately = true)
	{
		if (showEachLevelSeparately)
		{
			return levelsWithNewSkills.Count;
		}
		else
		{
			// to calculate number of items, we should know how many levels is less than soldier level
			// to show it grouped
			int differentLevelsCount = 1; // minimum 1 item to use it for levels less current soldier level 
			// Example: levels 1, 3, 5, 8 with soldier level 4 give 1 + 2 = 3 rows: one for levels
			// 1 and 3, and one each for 5 and 8.
			foreach (var level in levelsWithNewSkills)
			{
				if (level > soldier.Level)
				{
					differentLevelsCount++;
				}
			}
			return differentLevelsCount;
		}
	}
	private void InitializeItems(IList<SkillDropConfig> skillDropConfigurations, IList<int> levelsWithNewSkills, bool showEachLevelSeparately = true)
	{
		if (showEachLevelSeparately)
		{
			ShowEachLevelSeparately(skillDropConfigurations, levelsWithNewSkills);
		}
		else
		{
			ShowLowerLevelsTogether(skillDropConfigurations, levelsWithNewSkills);
		}
	}
	private void ShowEachLevelSeparately(IList<SkillDropConfig> skillDropConfigurations, IList<int> levelsWithNewSkills)
	{
		for (int i = 0; i < levelsWithNewSkills.Count; i++)
		{
			var level = levelsWithNewSkills[i];
			// Relies on SetupScrollViewItems having made at least one row per level.
			var item = items[i];
			var newSkills = GetNewSkillsAtLevel(skillDropConfigurations, level);
			item.Initialize(level, newSkills);
			bool isLastItem = i == (levelsWithNewSkills.Count - 1);
			// Only the last row drops its dividing line.
			item.SetEnabledDividingLine(!isLastItem);
		}
	}
	private void ShowLowerLevelsTogether(IList<SkillDropConfig> skillDropConfigurations, IList<int> levelsWithNewSkills)
	{
		List<SkillName> unlockedSkills = GetUnlockedSkills(skillDropConfigurations, levelsWithNewSkills);

		// we have at least one item to visualize not unlocked skills and first group for unlocked skills are guarantied
		SkillsProgressListItem firstItem = items[0];
		// The grouped row is labelled with the soldier's level rather than the levels where those
		// skills arrive.
		firstItem.Initialize(soldier.Level, unlockedSkills);
		firstItem.SetEnabledDividingLine(true);

		int itemIndex = 1;
		foreach (int level in levelsWithNewSkills)
		{
			if (level > soldier.Level)
			{
				var item = items[itemIndex];
				var newSkills = GetNewSkillsAtLevel(skillDropConfigurations, level);
				item.Initialize(level, newSkills);
				item.SetEnabledDividingLine(true);
				itemIndex++;
			}
		}

		// hide division line of the last item
		items[itemIndex - 1].SetEnabledDividingLine(false);
	}
	private List<SkillName> GetUnlockedSkills(IList<SkillDropConfig> skillDropConfigurations, IList<int> levelsWithNewSkills)
	{
		List<SkillName> unlockedSkills = new List<SkillName>();
		foreach (int level in levelsWithNewSkills)
		{
			if (level <= soldier.Level)
			{
				List<SkillName> newSkills = GetNewSkillsAtLevel(skillDropConfigurations, level);
				unlockedSkills.AddRange(newSkills);
			}
		}
		return unlockedSkills;
	}
	private List<int> GetLevelsWithNewSkills(IList<SkillDropConfig> skillDropConfigurations)
	{
		List<int> levelsWithNewSkills = new List<int>(skillDropConfigurations.Count);
		foreach (var skillDropConfiguration in skillDropConfigurations)
		{
			int level = skillDropConfiguration.SoldierLevelRequired;
			// Duplicate levels collapse: configs at levels 5, 2, 5 give [2, 5] after sorting.
			if (levelsWithNewSkills.Contains(level) == false)
			{
				levelsWithNewSkills.Add(level);
			}
		}

		levelsWithNewSkills.Sort((int level1, int level2) => {
			return level1.CompareTo(level2);
		});
		return levelsWithNewSkills;
	}
	private List<SkillName> GetNewSkillsAtLevel(IList<SkillDropConfig> skillDropConfigurations, int level)
	{
		List<SkillName> newSkillName = new List<SkillName>(skillDropConfigurations.Count);
		foreach (var skillDropConfiguration in skillDropConfigurations)
		{
			// Repeats the DropWeight filter, so it also holds for configs passed in unfiltered.
			if (skillDropConfiguration.SoldierLevelRequired == level && skillDropConfiguration.DropWeight > 0)
			{
				newSkillName.Add(skillDropConfiguration.Skill);
			}
		}
		return newSkillName;
	}
	private void SetupScrollViewItems(int itemsCountRequired)
	{
		if (itemsCountRequired > items.Count)
		{
			// Adds only the missing rows; rows are never destroyed.
			for (int i = itemsCountRequired - items.Count; i > 0; i--)
			{
				AddItem();
			}
		}

		for (int i = 0; i < items.Count; i++)
		{
			GameObject itemGameObject = items[i].gameObject;
			if (i < itemsCountRequired)
			{
				itemGameObject.SetActive(true);
			}
			else
			{
				itemGameObject.SetActive(false);
				// Unused rows are deactivated and renamed but stay in items for reuse by a later
				// Setup.
				itemGameObject.name = "Empty";
			}
		}
	}
	private void AddItem()
	{
		GameObject skillListItem = NGUITools.AddChild(scrollViewTable.gameObject, scrollViewItemPrefab);
		SkillsProgressListItem skillListItemComponent = skillListItem.GetComponent<SkillsProgressListItem>();
		items.Add(skillListItemComponent);
	}
	private Transform GetScrollTableHighestChild()
	{
		// Compares world y; starting at float.MinValue lets the first child win the first
		// comparison, and an empty table returns null.
		float highestChildPosition = float.MinValue;
		Transform scrollTableTransform = scrollViewTable.transform;
		Transform scrollTableHighestChildTransform = null;
		for (int i = 0; i < scrollTableTransform.childCount; i++)
		{
			Transform child = scrollTableTransform.GetChild(i);
			if (highestChildPosition < child.position.y)
			{
				highestChildPosition = child.position.y;
				scrollTableHighestChildTransform = child;
			}
		}
		return scrollTableHighestChildTransform;
	}
	private SkillsProgressListItem GetItemWithSameLevelOrLess(int levelGroup)
	{
		SkillsProgressListItem closestItem = null;
		foreach (var item in items)
		{
			if (item.gameObject.activeSelf != true)
				continue;
			// The lower bound starts at 1, so a row with LevelGroup below 1 is never picked as the
			// closest. With rows 2, 5, 8: level 6 returns row 5, level 5 returns row 5 at once,
			// and level 1 returns null.
			int leastChanceLevelGroup = closestItem == null ? 1 : closestItem.LevelGroup;
			int itemLevelGroup = item.LevelGroup;
			if (itemLevelGroup == levelGroup)
			{
				return item;
			}
			if (leastChanceLevelGroup <= itemLevelGroup && itemLevelGroup < levelGroup)
			{
				closestItem = item;
			}
		}
		return closestItem;
	}
	private SkillsProgressListItem GetItemWithBiggerLevel(int levelGroup)
	{
		SkillsProgressListItem mostChanceValue = null;
		foreach (var item in items)
		{
			if (item.gameObject.activeSelf != true)
				continue;
			// With rows 2, 5, 8: level 2 returns row 5, level 5 returns row 8, and level 8 returns
			// null.
			int mostChanceLevelGroup = mostChanceValue == null ? int.MaxValue : mostChanceValue.LevelGroup;
			int itemLevelGroup = item.LevelGroup;
			if (levelGroup < itemLevelGroup && itemLevelGroup <= mostChanceLevelGroup)
			{
				mostChanceValue = item;
			}
		}
		return mostChanceValue;
	}
}
