/*
 * Shows the skills available to a soldier class as tappable cells, arranged in rows of three
 * inside a scroll list, and reports which cell is selected. UpdateList sends the current cells to
 * a hidden pool. It then adds RichEffect plus each configured non-weapon skill whose offensive
 * flag matches the request, and selects the first cell. A cell is created from the template the
 * first time its skill name is shown and is taken from the pool on later rebuilds. Row containers
 * are built on demand and destroyed once they empty. The highlight sprite is moved onto the
 * selected cell, and SkillSelected fires on every selection, including the automatic one at the
 * end of UpdateList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Utils;

public class SkillsListView : MonoBehaviour
{
    /// <summary>
    /// Row length read by GetGroupingParent: a new row container starts whenever the visible count
    /// is a multiple of this.
    /// </summary>
    private const int NUMBER_OF_VIEWS_IN_A_ROW = 3;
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

    private GameConfigProvider configProvider;

    private SkillView selectedSkillView;
    private List<SkillView> currentlyVisibleSkillViews;

    /// <summary>
    /// Every cell shown before, keyed by skill name. Entries are added only when cells are cleared
    /// and are never removed, so a reused cell stays listed here while it is visible.
    /// </summary>
    private Dictionary<SkillName, SkillView> skillViewsPool;


    /// <summary>
    /// Grid of the row being filled. It is reused only while the visible count is not a multiple of
    /// three.
    /// </summary>
    private UIGrid lastUsedGroupingGrid;

    public event Action<SkillName> SkillSelected;

    /// <summary>
    /// Reads the selected cell's skill. No cell is selected until UpdateList has run once.
    /// </summary>
    public SkillName SelectedSkill
    {
        get
        {
            return selectedSkillView.Skill.Name;
        }
    }

    protected void Awake()
    {
        // Pooled cells are parented here, so keeping the pivot inactive hides every cell moved
        // under it.
        poolPivot.gameObject.SetActive(false);
        int skillsCount = Enum.GetValues(typeof(SkillName)).Length;
        skillViewsPool = new Dictionary<SkillName, SkillView>(skillsCount);
        currentlyVisibleSkillViews = new List<SkillView>(skillsCount);

        configProvider = new GameConfigProvider();
    }

    public void UpdateList(SoldierClass soldierClass, bool offensiveSkills)
    {
        Logger.Log("Initialize skills list view with soldier class " + soldierClass.ToString());
        ClearViewsList();

        // RichEffect is added first, so it is the cell selected at the end of every rebuild.
        AddSkillView(SkillName.RichEffect, 2);

        SoldierClassConfig config = configProvider.GetSoldierClassConfig(soldierClass);
        foreach (SkillDropConfig skill in config.AvailableSkills)
        {
            if (SkillUtils.IsWeapon(skill.Skill))
            {
                continue;
            }

            // Keeps only skills whose offensive flag equals the request; with offensiveSkills
            // true, every skill whose IsOffensive() is false is dropped.
            if (skill.Skill.IsOffensive() != offensiveSkills)
            {
                continue;
            }

            AddSkillView(skill.Skill, 2);
        }

        SetSelectedSkillView(currentlyVisibleSkillViews[0]);
    }

    private void AddSkillView(SkillName skillName, int skillWeight)
    {
        SkillView skillView;
        // A pooled cell keeps the Skill it was created with, so skillWeight matters only the first
        // time a name is seen.
        if (!skillViewsPool.TryGetValue(skillName, out skillView))
        {
            var skill = new Skill(skillName, skillWeight, false);
            skillView = CreateSkillView(skill);
            skillView.IsDraggable = false;
            // The cell itself is not draggable, so this component passes drags on it to the scroll
            // view.
            skillView.gameObject.AddComponent<UIDragScrollView>();
        }

        // This must run before the Add below, because GetGroupingParent counts the visible cells
        // to decide whether this cell opens a new row.
        SetupSkillViewTransformAndParent(skillView);

        currentlyVisibleSkillViews.Add(skillView);
        // ClearViewsList removes this handler, so a reused cell does not collect duplicate
        // handlers.
        skillView.Tapped += this.SkillView_Tapped;
    }

    private SkillView CreateSkillView(Skill skill)
    {
        GameObject skillObj = NGUITools.AddChild(scrollList.gameObject, skillTemplate);
        var skillView = skillObj.GetComponent<SkillView>();
        skillView.Initialize(skill);
        return skillView;
    }

    void SkillView_Tapped(Skill tappedSkill)
    {
        // Matching is by skill name, and only visible cells are searched; a tap that matches none
        // changes nothing.
        foreach (SkillView skillView in this.currentlyVisibleSkillViews)
        {
            if (skillView.Skill.Name == tappedSkill.Name)
            {
                SetSelectedSkillView(skillView);
                return;
            }
        }
    }

    private void SetSelectedSkillView(SkillView selected)
    {
        HighlightSkill(selected);
        // Assigned before the event, so handlers that read SelectedSkill see the new value.
        selectedSkillView = selected;
        OnSkillSelected(selected.Skill.Name);
    }

    private void HighlightSkill(Component skillView)
    {
        highlight.transform.parent = skillView.transform;

        Vector3 position = highlight.transform.localPosition;
        // Only x and y are reset; z keeps the highlight's previous local depth.
        position.x = position.y = 0;
        highlight.transform.localPosition = position;
    }

    private void ClearViewsList()
    {
        // There is nothing to pool on the first UpdateList call.
        if (currentlyVisibleSkillViews == null || currentlyVisibleSkillViews.Count == 0)
        {
            return;
        }

        foreach (SkillView sv in currentlyVisibleSkillViews)
        {
            if (!skillViewsPool.ContainsKey(sv.Skill.Name))
            {
                skillViewsPool.Add(sv.Skill.Name, sv);
            }

            sv.Tapped -= this.SkillView_Tapped;
            Transform grid = sv.transform.parent;
            sv.transform.parent = poolPivot;
            // A cell's parent is a row's Grid, whose parent is the Group built in
            // GetGroupingParent. When the last cell leaves a row, the whole Group is destroyed.
            if (grid != null && grid.childCount == 0 && grid.parent != null)
            {
                Destroy(grid.parent.gameObject);
            }
        }

        currentlyVisibleSkillViews.Clear();

        // The grid just emptied may be destroyed, so it must not be handed out again.
        lastUsedGroupingGrid = null;
    }

    private void SetupSkillViewTransformAndParent(Component newSkillView)
    {
        UIGrid groupingParent = GetGroupingParent();
        newSkillView.transform.parent = groupingParent.transform;
        newSkillView.transform.localPosition = new Vector3(0f, 0f, -1f);
        groupingParent.Reposition();
    }

    private UIGrid GetGroupingParent()
    {
        // Example: with 0 visible cells a new row is built, with 1 or 2 the last row is reused,
        // and with 3 the fourth cell opens a second row.
        if (currentlyVisibleSkillViews.Count % NUMBER_OF_VIEWS_IN_A_ROW != 0)
        {
            return lastUsedGroupingGrid;
        }

        var group = new GameObject("Group");
        var groupTransform = group.transform;
        groupTransform.parent = scrollList.transform;
        groupTransform.localPosition = Vector3.zero;
        groupTransform.localScale = Vector3.one;
        groupTransform.localRotation = Quaternion.identity;

        Int32 layer = LayerMask.NameToLayer("NGUI_UI");
        group.layer = layer;

        var panel = new GameObject("Grid");

        var gridComponent = panel.AddComponent<UIGrid>();
        var panelTransform = panel.transform;
        panelTransform.parent = group.transform;
        panelTransform.localScale = Vector3.one;
        // Shifting the grid one cell width left centres a row of three: cells at 0, 160 and 320 in
        // grid space sit at -160, 0 and 160 in group space.
        panelTransform.localPosition = new Vector3(-1 * CELL_WIDTH, 0f, 0f);

        gridComponent.cellHeight = CELL_HEIGHT;
        gridComponent.cellWidth = CELL_WIDTH;

        lastUsedGroupingGrid = gridComponent;

        return gridComponent;
    }

    private void OnSkillSelected(SkillName skillName)
    {
        // Copying the delegate to a local keeps the null check and the call on the same set of
        // handlers.
        var handler = SkillSelected;
        if (handler != null)
        {
            handler(skillName);
        }
    }
}
