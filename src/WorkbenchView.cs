/*
 * Shows workbench items in a fixed pool of item views and forwards item, home and get-more clicks
 * as events only while input is enabled. ShowItems counts the stacks that are in stock, fills the
 * views by position, repositions the layout, restyles the shop button and plays the show
 * transition. EnableInput and DisableInput toggle the flag, a blocking collider and the sliding
 * bottom buttons. isInputEnabled starts false, so clicks are ignored until EnableInput runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class WorkbenchView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The collection of workbench item views.")]
    private List<WorkbenchItemView> itemViews = new List<WorkbenchItemView>();

    [SerializeField]
    [Tooltip("Button closing the workbench screen.")]
    private UIEventButton homeButton;

    [SerializeField]
    [Tooltip("Button opening shop on the section with chests.")]
    private UIEventButton getMoreButton;

    [SerializeField]
    [Tooltip("Object responsible for animated transition of the UI.")]
    private UITransition animatedTransition;

    [SerializeField]
    [Tooltip("Object responsible for layout of all UI elements.")]
    private UILayout layout;

    [SerializeField]
    [Tooltip("Object responsible for shop button jump animation.")]
    private UIPeriodicalControlAnimation shopAnimatedButton;

    [SerializeField]
    [Tooltip("Object responsible for shop button sprite.")]
    private UIButton shopButtonSprite;

    [SerializeField]
    [Tooltip("Object responsible for lock UI collider.")]
    private GameObject colliderObject;

    [SerializeField]
    [Tooltip("Object responsible for sliding bottom buttons.")]
    private SlidingObject slidingButtons;

    private bool isInputEnabled;

    /// <summary>
    /// Number of items with Count above zero; decides the shop button's colour and animation.
    /// </summary>
    private int chestItemsCount;

    public event Action HomeButtonClick;

    public event Action GetMoreButtonClick;

    public event Action<WorkbenchItem> ItemSelected;

    private void Awake()
    {
        foreach (var itemView in itemViews)
        {
            itemView.Selected += WorkbenchItemView_Selected;
        }

        homeButton.Click += HomeButton_Click;
        getMoreButton.Click += GetMoreButton_Click;
    }

    public void ShowItems(IList<WorkbenchItem> workbenchItems)
    {
        // More items than views throws rather than dropping the extra items.
        if (workbenchItems.Count > itemViews.Count)
        {
            throw new InvalidOperationException("Workbench items count more than views count.");
        }

        chestItemsCount = 0;
        foreach (var item in workbenchItems)
        {
            if (item.Count > 0)
            {
                chestItemsCount++;
            }
        }
        ShowWorkbenchItems(workbenchItems);
        SetupGetMoreButton();
        animatedTransition.Show(false);
    }

    public void Hide()
    {
        animatedTransition.Hide(true);
    }

    public void EnableInput()
    {
        isInputEnabled = true;
        colliderObject.SetActive(false);
        slidingButtons.Show(false);
        // Reapplies the shop button style, restarting its animation when no chests remain, since
        // DisableInput stopped it.
        SetupGetMoreButton();
    }

    public void DisableInput()
    {
        isInputEnabled = false;
        shopAnimatedButton.Stop();
        colliderObject.SetActive(true);
        slidingButtons.Hide(false);
    }

    private void ShowWorkbenchItems(IList<WorkbenchItem> workbenchItems)
    {
        foreach (var itemView in itemViews)
        {
            itemView.Hide();
        }

        // Views are indexed by item position, so a zero-count item leaves its slot hidden.
        // Example: counts 2, 0, 1 show views 0 and 2; the layout is then repositioned.
        for (var i = 0; i < workbenchItems.Count; i++)
        {
            var item = workbenchItems[i];
            if (item.Count > 0)
            {
                itemViews[i].Show(item);
            }
        }

        layout.Reposition();
    }

    private void SetupGetMoreButton()
    {
        // With at least one chest in stock, the button is orange and still; with none, it turns
        // red and its jump animation runs.
        if (chestItemsCount > 0)
        {
            // orange constant color
            shopButtonSprite.defaultColor = Constants.Colors.ORANGE_MAIN_BUTTON;
            shopButtonSprite.hover = Constants.Colors.ORANGE_MAIN_BUTTON;
            shopButtonSprite.pressed = Constants.Colors.ORANGE_MAIN_BUTTON;
            shopAnimatedButton.Stop();
        }
        else
        {
            // red constant color
            shopButtonSprite.defaultColor = Constants.Colors.RED_MAIN_BUTTON;
            shopButtonSprite.hover = Constants.Colors.RED_MAIN_BUTTON;
            shopButtonSprite.pressed = Constants.Colors.RED_MAIN_BUTTON;
            shopAnimatedButton.StartAnimation(true);
        }
    }

    private void WorkbenchItemView_Selected(WorkbenchItem item)
    {
        if (isInputEnabled)
        {
            OnItemSelected(item);
        }
    }

    private void GetMoreButton_Click()
    {
        if (isInputEnabled)
        {
            OnGetMoreButtonClick();
        }
    }

    private void HomeButton_Click()
    {
        if (isInputEnabled)
        {
            OnHomeButtonClick();
        }
    }

    private void OnHomeButtonClick()
    {
        var handlers = HomeButtonClick;
        if (handlers != null)
        {
            handlers();
        }
    }

    private void OnItemSelected(WorkbenchItem item)
    {
        var handlers = ItemSelected;
        if (handlers != null)
        {
            handlers(item);
        }
    }

    private void OnGetMoreButtonClick()
    {
        var handlers = GetMoreButtonClick;
        if (handlers != null)
        {
            handlers();
        }
    }
}
