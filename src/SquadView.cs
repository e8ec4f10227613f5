/*
 * Builds a scrolling grid of SoldierBattleResultItem views, one per soldier keyed by Id, and
 * re-raises their selection and repair events as its own. After layout it centers the scroll view
 * horizontally. A coroutine reveals each item's experience progress in turn, 0.35 seconds apart.
 * Initialize is meant to run once per squad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class SquadView : MonoBehaviour
{
    public event Action<SoldierBattleResultData> SoldierSelected;

    public event Action<RepairSkillEventArgs> RepairSkillClicked;

    [SerializeField]
    private UIGrid gridContent;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private SoldierBattleResultItem soldierItemPrefab;

    /// <summary>
    /// Dictionary.Add throws on a duplicate Id. HealSoldier ignores unknown Ids, while
    /// UpdateSoldier throws KeyNotFoundException for them.
    /// </summary>
    private Dictionary<int, SoldierBattleResultItem> views = new Dictionary<int, SoldierBattleResultItem>();

    private float experienceShowDelay = 0.35f;

    /// <summary>
    /// Items are set up without immediate experience so that the coroutine can reveal it later, one
    /// item at a time.
    /// </summary>
    public void Initialize(IList<SoldierBattleResultData> squad)
    {
        for (int i = 0; i < squad.Count; i++)
        {
            var soldierResultData = squad[i];
            var view = CreateSoldierBattleResultItem();

            views.Add(soldierResultData.Id, view);
            view.Setup(soldierResultData, false);
        }

        Reposition();
        StartCoroutine(ShowSquadExperienceProgress());
    }

    public void HealSoldier(int soldierId)
    {
        if (views.ContainsKey(soldierId))
        {
            views[soldierId].HealSoldier();
        }
    }

    public void UpdateSoldier(int soldierId, SoldierBattleResultData soldierData)
    {
        views[soldierId].UpdateSoldier(soldierData);
    }

    public void UpdateView()
    {
        foreach (var pair in this.views)
        {
            pair.Value.UpdateView();
        }
    }

    private SoldierBattleResultItem CreateSoldierBattleResultItem()
    {
        var viewGo = NGUITools.AddChild(gridContent.gameObject, soldierItemPrefab.gameObject);
        var view = viewGo.GetComponent<SoldierBattleResultItem>();
        // Starts the item far to the right until the grid's Reposition sets its place.
        view.transform.localPosition = new Vector3(9999, view.transform.localPosition.y, view.transform.localPosition.z);
        view.SoldierSelected += View_SoldierSelected;
        view.RepairSkillClicked += View_RepairSkillClicked;
        return view;
    }

    private void Reposition()
    {
        gridContent.onReposition = GridRepositioned;
        gridContent.Reposition();
    }

    private void View_SoldierSelected(SoldierBattleResultData data)
    {
        OnSoldierSelected(data);
    }

    private void View_RepairSkillClicked(RepairSkillEventArgs e)
    {
        OnRepairSkillClicked(e);
    }

    /// <summary>
    /// A drag amount of 0.5 on x centers the content horizontally; 0 leaves y at the top.
    /// </summary>
    private void GridRepositioned()
    {
        scrollView.Press(true);
        scrollView.SetDragAmount(0.5f, 0f, false);
    }

    /// <summary>
    /// Steps through items in dictionary order, waiting after each one; four soldiers take about
    /// 1.4 seconds including the final wait.
    /// </summary>
    private IEnumerator ShowSquadExperienceProgress()
    {
        foreach (var item in views)
        {
            item.Value.ShowExperienceProgress();

            yield return new WaitForSeconds(experienceShowDelay);
        }
    }

    private void OnSoldierSelected(SoldierBattleResultData data)
    {
        var handler = this.SoldierSelected;
        if (handler != null)
        {
            handler(data);
        }
    }

    private void OnRepairSkillClicked(RepairSkillEventArgs e)
    {
        var handler = this.RepairSkillClicked;
        if (handler != null)
        {
            handler(e);
        }
    }
}
