/*
 * Lists reward skills in a UITable. Each Show destroys the previous entries and builds one view
 * per skill group: a concrete skill view for a single-skill group, or an unknown placeholder for a
 * group of several candidates. Tapping a non-broken skill opens the skill info popup, and
 * SkillPopupOpened and SkillPopupClosed let owners react around it. RewardView reads the built
 * views to place collect effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.ShopSystem.Information;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public sealed class SkillsRewardView : UIWidgetContainer
{
    public event Action SkillPopupOpened;

    public event Action SkillPopupClosed;

    #region Inspector properties

    [SerializeField] private SkillView skillPrefab;

    [SerializeField] private SkillView unknownSkillPrefab;

    [SerializeField] private UITable skillsTable = null;

    #endregion

    /// <summary>
    /// Views for the current Show, in group order; cleared and unsubscribed before each rebuild.
    /// </summary>
    readonly List<SkillView> skillsViews = new List<SkillView>();

    public void Show(IList<IEnumerable<SkillData>> skills)
    {
        Clear();
        CreateSkills(skills);
    }

    public SkillView[] GetSkillsViews()
    {
        return skillsViews.ToArray();
    }

    #region Unity Message Handlers

    private void Start()
    {
        var skillTableTransform = skillsTable.transform;
       
        // Whenever the table repositions its children, its own local position is snapped back to
        // the origin.
        skillsTable.onReposition = () => skillTableTransform.localPosition = Vector3.zero;
    }

    #endregion

    #region Private methods
    
    void CreateSkills(IList<IEnumerable<SkillData>> skills)
    {
        // An empty group list hides this whole object.
        gameObject.SetActive(skills.Count > 0);

        foreach (var skillsGroup in skills)
        {
            var skillDatas = skillsGroup.ToArray();

            SkillView skillView;

            if (skillDatas.Length > 1)
            {
                var config = new GameConfigProvider();
                // The placeholder is Milspec only when every candidate is Milspec; a Milspec plus
                // a Rare candidate yields Rare.
                var skillRarity = skillDatas.All(skill => config.GetSkillRarity(skill.Name) == SkillRarity.Milspec) 
                    ? SkillRarity.Milspec 
                    : SkillRarity.Rare;
                skillView = CreateUnknownSkillView(skillRarity);
            }
            else
            {
                // A group must hold at least one skill; an empty group makes First throw.
                var skill = skillDatas.First().ToEntity();
                skillView = CreateSkillView(skill);
            }

            skillView.Tapped += SkillView_Tapped;
            skillsViews.Add(skillView);
        }

        skillsTable.Reposition();
    }

    private void Clear()
    {
        foreach (var skillView in skillsViews)
        {
            // Handlers are detached before the list is cleared, so old views stop calling back
            // into this object.
            skillView.Tapped -= SkillView_Tapped;
        }
        skillsViews.Clear();

        skillsTable.transform.DestroyChildren();
        skillsTable.Reposition();
    }

    private SkillView CreateSkillView(Skill skill)
    {
        var child = NGUITools.AddChild(skillsTable.gameObject, skillPrefab.gameObject);
        var skillView = child.GetComponent<SkillView>();
        skillView.Initialize(skill);
        skillView.IsDraggable = false;
        skillView.IsInteractive = true;

        return skillView;
    }

    private SkillView CreateUnknownSkillView(SkillRarity skillRarity)
    {
        var child = NGUITools.AddChild(skillsTable.gameObject, unknownSkillPrefab.gameObject);
        var skillView = child.GetComponent<SkillView>();
        skillView.InitializeUnknown(skillRarity);

        return skillView;
    }

	#endregion

	#region Event Handlers

	private void SkillView_Tapped(Skill skill)
	{
	    if (!skill.IsBroken)
		{
			// The popup's close callback raises SkillPopupClosed; SkillPopupOpened is raised right
			// after the popup is requested.
			Action closeHandler = OnSkillPopupClosed;
			PopupManager.ShowSkillInfo(skill, onClose: closeHandler, showProgressInfo: false);
		    OnSkillPopupOpened();
		}
	}

    private void OnSkillPopupOpened()
    {
        if (SkillPopupOpened != null) SkillPopupOpened();
    }

    private void OnSkillPopupClosed()
    {
        if (SkillPopupClosed != null) SkillPopupClosed();
    }

    #endregion
}
