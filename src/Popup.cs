/*
 * Base for popups. Show turns the view on, registers with the PopupsDepthManager passed to
 * Initialize, and adds the returned depth to every child UIPanel. Hide subtracts the same
 * LastDepth, unregisters, turns the view off and raises Closed. Showing an already active popup
 * first removes its old offset and then registers again, so the panels carry a single offset at a
 * time. Initialize must be called before the first Show.
 */
using System.Collections;
using UnityEngine;

public abstract class Popup : MonoBehaviour
{
    [SerializeField]
    private UILabel captionLabel;

    [SerializeField]
    private UIEventButton closeButton;

    [SerializeField]
    private PopupResizer popupResizer;

    [SerializeField]
    private bool showHud;

    [SerializeField]
    private GameObject view;

    private UIPanel[] panels;
    private PopupsDepthManager popupsDepthManager;

    [SerializeField]
    private bool canBeHidedByFadePanel = true;

    public event System.Action<Popup> Closed;

    public GameObject CloseButton
    {
        get
        {
            if (closeButton != null)
            {
                return closeButton.gameObject;
            }
            
            return null;
        }
    }

    public bool IsActive { get; private set; }

    public int LastDepth { get; private set; }

    public bool ShowHud
    {
        get { return showHud; }
    }

    public bool CanBeHidedByFadePanel
    {
        get { return canBeHidedByFadePanel; }
        protected set { canBeHidedByFadePanel = value; }
    }

    protected PopupResizer PopupResizer
    {
        get { return popupResizer; }
    }

    protected virtual void Awake()
    {
        // Inactive children are included, so panels under a hidden view also receive the depth
        // offset.
        this.panels = GetComponentsInChildren<UIPanel>(true);

        if (closeButton != null)
        {
            this.closeButton.Click += CloseButton_Click;
        }
    }

    public void Initialize(PopupsDepthManager manager)
    {
        this.popupsDepthManager = manager;
    }

    public virtual void Show()
    {
        if (!IsActive)
        {
            // StartCoroutine runs the coroutine up to its first yield at once, so the view panel
            // already has alpha 0 when the view is switched on below.
            StartCoroutine(ShowCourotine());
            this.IsActive = true;
            view.gameObject.SetActive(true);
        }
        else
        {
            // Example: with LastDepth 10, a panel of base depth 2 sits at 12; this restores 2, and
            // a new depth of 20 then puts it at 22.
            RemoveDepthFromPanels(this.LastDepth);
        }

        int depth = popupsDepthManager.RegisterForShowing(this);
        AddDepthToPanels(depth);

        if (this.PopupResizer != null)
        {
            this.PopupResizer.UpdatePopupHeight();
        }
    }

    public virtual void Hide()
    {
        if (IsActive)
        {
            this.IsActive = false;
            RemoveDepthFromPanels(LastDepth);
            this.popupsDepthManager.Unregister(this);
            view.gameObject.SetActive(false);
            
            // Closed fires after IsActive is cleared and the view is hidden, so handlers see the
            // popup as already closed.
            OnPopupClose();
        }
    }

    protected void SetCaption(string caption)
    {
        this.captionLabel.text = caption;
    }

    protected void SetCaption(string caption, Color color)
    {
        this.captionLabel.text = caption;
        this.captionLabel.color = color;
    }

    private void CloseButton_Click()
    {
        Hide();
    }

    // HACK: this is a hack to resolve problem with wrong popup background
    // width, which is the popup's width from last scene. Window width calculation in the
    // engine is delayed, calculation is done only one frame later when the popup is
    // visible to the user. As result it leads to wrong popup rendering.
    private IEnumerator ShowCourotine()
    {
        var panel = this.view.GetComponent<UIPanel>();
        if (panel)
        {
            panel.alpha = 0;

            yield return null;

            panel.alpha = 1;
        }
    }

    private void AddDepthToPanels(int depth)
    {
        this.LastDepth = depth;

        foreach (UIPanel panel in panels)
        {
            // Offsets are added, not assigned, which is why Hide and a repeated Show must subtract
            // exactly LastDepth to get back to the base depth.
            panel.depth += depth;
        }
    }

    private void OnPopupClose()
    {
        if (Closed != null)
        {
            Closed(this);
        }
    }

    private void RemoveDepthFromPanels(int depth)
    {
        foreach (UIPanel panel in this.panels)
        {
            panel.depth -= depth;
        }
    }
}
