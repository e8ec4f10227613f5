/*
 * Fills a scrollable grid with pooled rows, one per temporary skill item, and forwards each row's
 * take-skill click as its own event. InitializeView returns all current rows to the pool, takes a
 * fresh one for each item, parents them under the grid and lays them out over a few frames.
 * RemoveItem returns a single row and re-lays out. itemViews holds the live rows in display order,
 * and it drives both the alternating even flag and which rows are unsubscribed and pooled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class TemporaryStorageView : MonoBehaviour
{
    /// <summary>
    /// Lazily cached by RootTransformForItems.
    /// </summary>
    private Transform gridTransform;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private TemporaryStorageItemsPool pool;

    [SerializeField]
    private UIScrollView scrollView;

    private readonly List<TemporaryStorageItemView> itemViews = new List<TemporaryStorageItemView>();

    public event Action<TemporaryItem<Skill>> TakeSkillButtonClicked;

    private Transform RootTransformForItems
    {
        get
        {
            if (this.gridTransform == null)
            {
                this.gridTransform = this.grid.transform;
            }

            return this.gridTransform;
        }
    }

    public void Deactivate()
    {
        this.DestroyItems();
    }

    public void InitializeView(IEnumerable<TemporaryItem<Skill>> temporaryItems)
    {
        // Existing rows are released first, so calling this repeatedly never duplicates rows.
        this.DestroyItems();

        foreach (var temporaryItem in temporaryItems)
        {
            // The pool receives the grid transform as the parent for the row it hands out.
            var view = this.pool.GetObject(this.RootTransformForItems);
            view.Initialize(temporaryItem);
            view.TakeSkillButtonClicked += this.ItemView_TakeSkillButtonClicked;
            this.itemViews.Add(view);
        }

        this.AddViewsInGrid(this.itemViews);
        this.ResetIndexes();
    }

    public void RemoveItem(TemporaryItem<Skill> item)
    {
        // Rows are matched with ==, and only the first match is removed. If the same item appears
        // in two rows, one call removes one row.
        var view = this.itemViews.FirstOrDefault(v => v.AssignedTemporaryItem == item);
        if (view != null)
        {
            // The row is unsubscribed before pooling, so a reused row does not keep forwarding
            // clicks here.
            view.TakeSkillButtonClicked -= this.ItemView_TakeSkillButtonClicked; 
            this.pool.PlaceToPool(view);
            this.itemViews.Remove(view);
            
            this.Refresh();
        }
    }

    private void ItemView_TakeSkillButtonClicked(TemporaryItem<Skill> arg)
    {
        this.OnTakeSkillButtonClicked(arg);
    }

    private void AddViewsInGrid(IEnumerable<TemporaryStorageItemView> inboxItemViews)
    {
        var gridGameObject = this.grid.gameObject;
        foreach (var itemView in inboxItemViews)
        {
            var viewGameObject = itemView.gameObject;
            var viewTransform = viewGameObject.transform;
            // Each row is reparented under the grid explicitly.
            viewTransform.parent = gridGameObject.transform;
        }

        // NGUI is notified that the children's parent changed before the layout coroutine starts.
        NGUITools.MarkParentAsChanged(gridGameObject);
        this.StartCoroutine(this.UpdateGrid());
    }

    private void DestroyItems()
    {
        foreach (var itemView in this.itemViews)
        {
            itemView.TakeSkillButtonClicked -= this.ItemView_TakeSkillButtonClicked;
            this.pool.PlaceToPool(itemView);
        }

        this.itemViews.Clear();
    }

    private void OnTakeSkillButtonClicked(TemporaryItem<Skill> arg)
    {
        var handler = this.TakeSkillButtonClicked;
        if (handler != null)
        {
            handler(arg);
        }
    }

    private void Refresh()
    {
        this.grid.Reposition();
        this.ResetIndexes();
    }

    private void ResetIndexes()
    {
        // The flags alternate starting from false. Three rows get false, true, false.
        var isEven = false;
        foreach (var itemView in this.itemViews)
        {
            itemView.IsEven = isEven;
            isEven = !isEven;
        }
    }

    private IEnumerator<object> UpdateGrid()
    {
        // The grid is repositioned immediately, then again after two frames once the scroll view
        // has updated. Finally the content is clamped back within the scroll bounds.
        this.grid.Reposition();

        yield return null;
        yield return null;

        this.scrollView.UpdatePosition();

        this.grid.Reposition();

        this.scrollView.RestrictWithinBounds(false);
    }
}
