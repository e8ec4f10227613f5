/*
 * On Start, builds one entry per SoldierClass enum value under the scroll list, in enum order, and
 * selects the first one. Clicking an entry moves the highlight sprite onto it and raises
 * SoldierClassSelected, unless that class is already selected. The selected entry is the state
 * shared by the click handler and the SelectedSoldierClass property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers.Common;

public class SoldierClassesListView : MonoBehaviour
{
    [SerializeField]
    protected SoldierClassView soldierClassViewTemplate;

    [SerializeField]
    protected GameObject classesScrollList;

    [SerializeField]
    protected UISprite highlight;

    private SoldierClassView selectedSoldeirClassView;
    private List<SoldierClassView> soldierClassViews;

    public event Action<SoldierClass> SoldierClassSelected;

    public SoldierClass SelectedSoldierClass 
    { 
        get
        {
            // No entry is selected until Start has run.
            return selectedSoldeirClassView.SoldierClass;
        }
    }
    
    protected void Start()
    {
        this.InitializeView();
    }

    private void InitializeView()
    {
        var soldierClasses = (SoldierClass[])Enum.GetValues(typeof(SoldierClass));
        soldierClassViews = new List<SoldierClassView>(soldierClasses.Length);

        foreach (SoldierClass soldierClass in soldierClasses)
        {
            this.AddSoldierClassView(soldierClass);
        }

        // Selecting the first entry raises SoldierClassSelected, so listeners subscribed by then
        // receive an initial class.
        SetSelectedClassView(this.soldierClassViews[0]);
    }

    private void AddSoldierClassView(SoldierClass soldierClass)
    {
        SoldierClassView soldierClassView = this.CreateSoldierClassView(
            soldierClass,
            this.classesScrollList.gameObject);

        this.soldierClassViews.Add(soldierClassView);
        // Every entry reports to this one handler, which finds the matching entry by its class.
        soldierClassView.Selected += SoldierClassView_SkillSelected;
    }

    private SoldierClassView CreateSoldierClassView(SoldierClass soldierClass, GameObject parent)
    {
        GameObject skillObj = NGUITools.AddChild(parent, soldierClassViewTemplate.gameObject);
        var skillView = skillObj.GetComponent<SoldierClassView>();
        skillView.InitializeView(soldierClass);
        return skillView;
    }

    void SoldierClassView_SkillSelected(SoldierClass soldierClass)
    {
        // A repeat click on the current class is ignored. TortureAssemblerView rebuilds its skill
        // and weapon lists on every event, so skipping the event avoids a needless rebuild.
        if (selectedSoldeirClassView != null && soldierClass == selectedSoldeirClassView.SoldierClass)
        {
            return;
        }

        foreach (SoldierClassView classView in this.soldierClassViews)
        {
            if (classView.SoldierClass == soldierClass)
            {
                SetSelectedClassView(classView);
                return;
            }
        }
    }

    private void SetSelectedClassView(SoldierClassView selected)
    {
        HighlightSkill(selected.transform);
        // Assigned before the event, because the event argument is read back through
        // SelectedSoldierClass.
        selectedSoldeirClassView = selected;
        OnSoldierClassSelected(SelectedSoldierClass);
    }

    private void HighlightSkill(Component skillView)
    {
        highlight.transform.parent = skillView.transform;

        Vector3 position = highlight.transform.localPosition;
        position.x = position.y = 0;
        highlight.transform.localPosition = position;
    }

    private void OnSoldierClassSelected(SoldierClass soldierClass)
    {
        var handler = SoldierClassSelected;
        if (handler != null)
        {
            handler(soldierClass);
        }
    }
}
