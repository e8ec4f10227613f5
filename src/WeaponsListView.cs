/*
 * Lists the weapon skills a soldier class can use as tappable skill views in a scroll list,
 * highlights the chosen one and reports its weapon through WeaponSelected. Views are pooled by
 * skill name. Clearing the list parks them under a hidden pivot, and a later list reuses them
 * instead of instantiating the template again. Each visible view sits in its own Group object
 * holding a UIGrid. Selecting a view moves the highlight under it, maps its skill to a weapon and
 * assigns SelectedWeapon, whose setter raises the event.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;

public class WeaponsListView : MonoBehaviour
{
	/// <summary>
	/// At 1, count % 1 is always 0, so GetGrouppingParent creates a new group for every view.
	/// </summary>
	private const int NUMBER_OF_VIEWS_IN_A_ROW = 1;

	private const int CELL_WIDTH = 160;

	private const int CELL_HEIGHT = 160;

	[SerializeField]
	protected GameObject skillTemplate;

	[SerializeField]
	protected GameObject scrollList;

	[SerializeField]
	protected UISprite highlight;

	[SerializeField]
	protected Transform poolPivot;

	private WeaponName selectedWeapon;

	private List<SkillView> currentlyVisibleSkillViews;

	/// <summary>
	/// Every view created so far, visible or parked, keyed by skill name and sized to the number of
	/// SkillName values.
	/// </summary>
	private Dictionary<SkillName, SkillView> skillViewsPool;

	private UIGrid lastUsedGroupingGrid;

	private GameConfigProvider configProvider;

	/// <summary>
	/// The setter raises WeaponSelected on every assignment, even when the weapon is unchanged.
	/// </summary>
	public WeaponName SelectedWeapon
	{
		get
		{
			return selectedWeapon;
		}
		private set
		{
			selectedWeapon = value;
			OnSkillSelected(selectedWeapon);
		}
	}

	public event Action<WeaponName> WeaponSelected;

	protected void Awake()
	{
		configProvider = new GameConfigProvider();
		// Deactivating the pivot hides every view parked under it.
		poolPivot.gameObject.SetActive(value: false);
		int length = Enum.GetValues(typeof(SkillName)).Length;
		skillViewsPool = new Dictionary<SkillName, SkillView>(length);
		currentlyVisibleSkillViews = new List<SkillView>(length);
	}

	/// <summary>
	/// The first weapon is selected automatically, so each update raises WeaponSelected; a class
	/// with no weapon skills leaves the list empty, and indexing element 0 throws.
	/// </summary>
	public void UpdateList(SoldierClass soldierClass)
	{
		Logger.Log("Initialize skills list view with soldier class " + soldierClass.ToString());
		ClearViewsList();
		SoldierClassConfig soldierClassConfig = configProvider.GetSoldierClassConfig(soldierClass);
		foreach (SkillDropConfig availableSkill in soldierClassConfig.AvailableSkills)
		{
			if (SkillUtils.IsWeapon(availableSkill.Skill))
			{
				AddSkillView(availableSkill.Skill, 2);
			}
		}
		SetSelectedSkillView(currentlyVisibleSkillViews[0]);
	}

	/// <summary>
	/// Pooled views are reused as they are; new ones are made non-draggable and given a
	/// UIDragScrollView so that dragging them scrolls the list. Tapped is attached here and
	/// detached in ClearViewsList, keeping one handler per visible view.
	/// </summary>
	private void AddSkillView(SkillName skillName, int skillWeight)
	{
		if (!skillViewsPool.TryGetValue(skillName, out var skillView))
		{
			Skill skill = new Skill(skillName, skillWeight, false);
			skillView = CreateSkillView(skill);
			skillView.IsDraggable = false;
			skillView.gameObject.AddComponent<UIDragScrollView>();
		}
		SetupSkillViewTransformAndParent(skillView);
		currentlyVisibleSkillViews.Add(skillView);
		skillView.Tapped += SkillView_Tapped;
	}

	private SkillView CreateSkillView(Skill skill)
	{
		GameObject skillViewObject = NGUITools.AddChild(scrollList.gameObject, skillTemplate);
		SkillView skillView = skillViewObject.GetComponent<SkillView>();
		skillView.Initialize(skill);
		return skillView;
	}

	/// <summary>
	/// Matches the tapped skill to a visible view by name; taps on skills not in the list change
	/// nothing.
	/// </summary>
	private void SkillView_Tapped(Skill tappedSkill)
	{
		foreach (SkillView currentlyVisibleSkillView in currentlyVisibleSkillViews)
		{
			if (currentlyVisibleSkillView.Skill.Name == tappedSkill.Name)
			{
				SetSelectedSkillView(currentlyVisibleSkillView);
				break;
			}
		}
	}

	/// <summary>
	/// The highlight moves before the weapon lookup, so when GetSkillWeapon throws, the view stays
	/// highlighted while SelectedWeapon becomes WeaponName.None.
	/// </summary>
	private void SetSelectedSkillView(SkillView selected)
	{
		HighlightSkill(selected);
		WeaponName selectedWeapon;
		try
		{
			selectedWeapon = SkillUtils.GetSkillWeapon(selected.Skill.Name);
		}
		catch (Exception ex)
		{
			selectedWeapon = WeaponName.None;
			Debug.LogWarning(ex.Message);
		}
		SelectedWeapon = selectedWeapon;
	}

	/// <summary>
	/// Keeps the highlight's local z but zeroes x and y, centring it on the view.
	/// </summary>
	private void HighlightSkill(Component skillView)
	{
		highlight.transform.parent = skillView.transform;
		Vector3 localPosition = highlight.transform.localPosition;
		localPosition.x = (localPosition.y = 0f);
		highlight.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Parking a view empties its Grid when it was the only child, and the Grid's parent Group is
	/// then destroyed, so with one view per row every group goes.
	/// </summary>
	private void ClearViewsList()
	{
		if (currentlyVisibleSkillViews == null || currentlyVisibleSkillViews.Count == 0)
		{
			return;
		}
		foreach (SkillView currentlyVisibleSkillView in currentlyVisibleSkillViews)
		{
			if (!skillViewsPool.ContainsKey(currentlyVisibleSkillView.Skill.Name))
			{
				skillViewsPool.Add(currentlyVisibleSkillView.Skill.Name, currentlyVisibleSkillView);
			}
			currentlyVisibleSkillView.Tapped -= SkillView_Tapped;
			Transform grid = currentlyVisibleSkillView.transform.parent;
			currentlyVisibleSkillView.transform.parent = poolPivot;
			if (grid != null && grid.childCount == 0 && grid.parent != null)
			{
				Destroy(grid.parent.gameObject);
			}
		}
		currentlyVisibleSkillViews.Clear();
		lastUsedGroupingGrid = null;
	}

	private void SetupSkillViewTransformAndParent(Component newSkillView)
	{
		UIGrid grouppingParent = GetGrouppingParent();
		newSkillView.transform.parent = grouppingParent.transform;
		newSkillView.transform.localPosition = new Vector3(0f, 0f, -1f);
		// Lays the grid's children out in 160 by 160 cells.
		grouppingParent.Reposition();
	}

	/// <summary>
	/// Returns the last grid until its row is full; otherwise builds a Group on the NGUI_UI layer
	/// under the scroll list, with a Grid child, and remembers that grid.
	/// </summary>
	private UIGrid GetGrouppingParent()
	{
		if (currentlyVisibleSkillViews.Count % NUMBER_OF_VIEWS_IN_A_ROW != 0)
		{
			return lastUsedGroupingGrid;
		}
		GameObject groupObject = new GameObject("Group");
		Transform groupTransform = groupObject.transform;
		groupTransform.parent = scrollList.transform;
		groupTransform.localPosition = Vector3.zero;
		groupTransform.localScale = Vector3.one;
		groupTransform.localRotation = Quaternion.identity;
		int layer = LayerMask.NameToLayer("NGUI_UI");
		groupObject.layer = layer;
		GameObject gridObject = new GameObject("Grid");
		UIGrid grid = gridObject.AddComponent<UIGrid>();
		Transform gridTransform = gridObject.transform;
		gridTransform.parent = groupObject.transform;
		gridTransform.localScale = Vector3.one;
		gridTransform.localPosition = new Vector3(0f, 0f, 0f);
		grid.cellHeight = CELL_HEIGHT;
		grid.cellWidth = CELL_WIDTH;
		lastUsedGroupingGrid = grid;
		return grid;
	}

	private void OnSkillSelected(WeaponName weaponName)
	{
		this.WeaponSelected?.Invoke(weaponName);
	}
}
