/*
 * Base for tabs of the settings popup. Awake connects the tab page's Selected and Deselected
 * events to Show and Hide, which run the animated transition and then the OnShow or OnHide hook.
 * Subclasses that override Awake must call base.Awake, or the tab never reacts to selection.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class SettingsTab : MonoBehaviour
{
    [SerializeField]
    private UITable table;

    [SerializeField]
    private UITabPage tabPage;

    [SerializeField]
    private UITransition uiAnimatedTransition;

    public event Action PopupCloseRequested;

    public bool IsActive
    {
        get { return uiAnimatedTransition.IsVisible; }
    }

    protected Transform TableTransform
    {
        get { return table.transform; }
    }

    public abstract void InitializeView();

    protected virtual void Awake()
    {
        tabPage.Selected += TabPage_Selected;
        tabPage.Deselected += TabPage_Deselected;
    }

    /// <summary>
    /// Called when tab become active.
    /// </summary>
    protected virtual void OnShow()
    {
    }

    /// <summary>
    /// Called when tab become inactive.
    /// </summary>
    protected virtual void OnHide()
    {
    }

    protected void RepositionContents()
    {
        StartCoroutine(RepositionContentsCoroutine());
    }

    /// <summary>
    /// Lets subclasses ask the owning popup to close; does nothing when there are no subscribers.
    /// </summary>
    protected void OnPopupCloseRequested()
    {
        var handler = PopupCloseRequested;
        if (handler != null)
        {
            handler();
        }
    }

    private void Show()
    {
        uiAnimatedTransition.Show(false);
        OnShow();
        RepositionContents();
    }

    private void Hide()
    {
        uiAnimatedTransition.Hide(false);
        OnHide();
    }

    private IEnumerator RepositionContentsCoroutine()
    {
        // Two frames pass before the first Reposition, so rows created just before the call are in
        // place. The table is then repositioned every frame for as long as the transition
        // animation lasts, keeping the layout in step with the moving transition.
        yield return null;
        yield return null;

        var repositionTimePassed = 0f;
        while (repositionTimePassed < uiAnimatedTransition.AnimDuration)
        {
            table.Reposition();
            yield return null;
            repositionTimePassed += Time.deltaTime;
        }
    }

    private void TabPage_Selected()
    {
        Show();
    }

    private void TabPage_Deselected()
    {
        Hide();
    }
}
