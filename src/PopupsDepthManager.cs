using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A class providing control of z-axis positioning of popup elements within the game.
/// </summary>
public sealed class PopupsDepthManager
{
    /// <summary>
    /// A depth between two following popups in hierarchy.
    /// </summary>
    private const int DEPTH_BETWEEN_POPUPS = 10;

    /// <summary>
    /// A minimum value of a depth of a popup.
    /// </summary>
    private const int MINIMUM_DEPTH = DEPTH_BETWEEN_POPUPS;

    /// <summary>
    /// Dimming backdrop. It is kept one step below the top popup, so everything under that popup is
    /// dimmed.
    /// </summary>
    private readonly UIPanel fadePanel;

    private readonly TopPanelPresenter topPanelPresenter;

    private readonly UIPanel hudPanel;

    /// <summary>
    /// Top panel visibility, captured when the first popup opens and restored after the last one
    /// closes.
    /// </summary>
    private bool isHudWasVisible = false;

    /// <summary>
    /// Popups in the order they were shown, with the last shown on top. An entry removed out of
    /// order becomes a null placeholder, so Count (and so the depth of the popups above it) does
    /// not shift. Placeholders are popped once they reach the top.
    /// </summary>
    private Stack<Popup> stackOfAllShownPopups;

    /// <summary>
    /// Initializes a new instance of the <see cref="PopupsDepthManager"/> class.
    /// </summary>
    /// <param name="hudPanel">HUD panel for accessing its depth.</param>
    /// <param name="fadePanel">A fade panel being shown into every instantiated popup, for accessing its depth.</param>
    /// <param name="fadePanelButton">A button located on a fade panel.</param>
    /// <param name="topPanelPresenter">Presenter of a top panel on HUD.</param>
    public PopupsDepthManager(UIPanel hudPanel, UIPanel fadePanel, UITransparentEventButton fadePanelButton, TopPanelPresenter topPanelPresenter)
    {
        this.hudPanel = hudPanel;
        this.fadePanel = fadePanel;
        this.topPanelPresenter = topPanelPresenter;

        // A tap on the backdrop closes the top popup only if that popup allows it.
        fadePanelButton.Click += new Action(this.FadePanelButton_Click);

        this.stackOfAllShownPopups = new Stack<Popup>();
    }

    /// <summary>
    /// Gets a  popup showed last.
    /// </summary>
    public Popup TopPopup
    {
        get
        {
            return stackOfAllShownPopups.Count > 0 ? stackOfAllShownPopups.Peek() : null;
        }
    }

    /// <summary>
    /// Registers the depth of the popup in the local stack.
    /// </summary>
    /// <param name="popup">A popup whose depth is being registered.</param>
    /// <returns>The calculated depth of the popup.</returns>
    public int RegisterForShowing(Popup popup)
    {
        // Must run before the push, because state is captured only while the stack is empty.
        this.SaveHudState();

        // Showing the current top again keeps its depth and leaves the HUD and backdrop as they
        // are.
        if (IsPopupOnTop(popup))
        {
            return GetDepth(stackOfAllShownPopups);
        }

        // A popup already lower in the stack is nulled there and pushed again, so it is listed
        // once and moves up one step.
        this.RemovePopupFromStack(popup);
        this.stackOfAllShownPopups.Push(popup);

        // Example: on an empty stack the first push gives 10 + 1 * 10 = 20, the backdrop 19, and
        // the HUD 20 or 18.
        var depth = this.GetDepth(this.stackOfAllShownPopups);
        this.UpdateEnvironment(popup.ShowHud, depth);

        return depth;
    }

    /// <summary>
    /// Unregisters a popup and calculates a new depth of HUD and a fade panel.
    /// </summary>
    /// <param name="popup">A popup which is being unregistered.</param>
    public void Unregister(Popup popup)
    {
        if (this.IsPopupOnTop(popup))
        {
            // Pops this popup and any placeholders directly beneath it, then applies the depth of
            // the next real popup.
            this.PopHidedPopupsFromStack(popup);
            this.UpdatePreviousPopup();
        }
        else
        {
            // Not on top, so only a placeholder is left and the popups above keep their depths.
            this.RemovePopupFromStack(popup);
        }
    }

    private void FadePanelButton_Click()
    {
        if (stackOfAllShownPopups.Count > 0)
        {
            var topPopup = stackOfAllShownPopups.Peek();

            if (topPopup.CanBeHidedByFadePanel)
            {
                topPopup.Hide();
            }
        }
    }

    private void EnableHud(bool enable, int popupDepth)
    {
        if (this.hudPanel != null)
        {
            if (enable)
            {
                if (!this.topPanelPresenter.IsVisible)
                {
                    topPanelPresenter.Show(false);
                }

                // The HUD shares the popup's depth so that it stays above the backdrop.
                this.hudPanel.depth = popupDepth;
            }
            else
            {
                if (this.topPanelPresenter.IsVisible && !this.isHudWasVisible)
                {
                    this.topPanelPresenter.Hide(false);
                }

                // Two below the popup puts the HUD under the backdrop at depth - 1, so it gets
                // dimmed.
                this.hudPanel.depth = popupDepth - 2;
            }
        }
    }
    
    private int GetDepth(Stack<Popup> stack)
    {
        // Null placeholders are counted too.
        return MINIMUM_DEPTH + stack.Count * DEPTH_BETWEEN_POPUPS;
    }

    private void HideFadePanel()
    {
        this.fadePanel.gameObject.SetActive(false);
    }

    private bool IsPopupOnTop(Popup popup)
    {
        return stackOfAllShownPopups.Count > 0 && stackOfAllShownPopups.Peek() == popup;
    }

    private void PopHidedPopupsFromStack(Popup popup)
    {
        if (stackOfAllShownPopups.Count > 0)
        {
            while (stackOfAllShownPopups.Count > 0)
            {
                var topPopup = stackOfAllShownPopups.Peek();

                if (topPopup == null || topPopup == popup)
                {
                    stackOfAllShownPopups.Pop();
                }
                else
                {
                    break;
                }
            }
        }
    }

    private void RemovePopupFromStack(Popup popup)
    {
        if (stackOfAllShownPopups.Contains(popup))
        {
            var array = stackOfAllShownPopups.ToArray();

            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == popup)
                {
                    array[i] = null;
                }
            }

            Array.Reverse(array);
            stackOfAllShownPopups = new Stack<Popup>(array);
        }
    }

    private void ReplaceFadePanel(int popupDepth)
    {
        this.fadePanel.gameObject.SetActive(true);
        this.fadePanel.depth = popupDepth - 1;
    }

    private void RestoreHudState()
    {
        if (this.topPanelPresenter != null)
        {
            // Hides the panel only if it was hidden before the first popup opened.
            if (!this.isHudWasVisible && this.topPanelPresenter.IsVisible)
            {
                this.topPanelPresenter.Hide(false);
            }
        }
    }

    private void SaveHudState()
    {
        if (this.topPanelPresenter != null)
        {
            if (this.stackOfAllShownPopups.Count == 0)
            {
                this.isHudWasVisible = this.topPanelPresenter.IsVisible;
            }
        }
    }

    private void UpdateEnvironment(bool enableHud, int popupDepth)
    {
        this.EnableHud(enableHud, popupDepth);
        this.ReplaceFadePanel(popupDepth);
    }

    private void UpdatePreviousPopup()
    {
        if (stackOfAllShownPopups.Count > 0)
        {
            var popup = stackOfAllShownPopups.Peek();
            // Reuses the depth this popup was last shown at.
            UpdateEnvironment(popup.ShowHud, popup.LastDepth);
        }
        else
        {
            this.RestoreHudState();
            this.HideFadePanel();
        }
    }
}
