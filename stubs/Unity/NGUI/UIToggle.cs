// Stand-in for NGUI's UIToggle (a checkbox: keeps its value and raises onChange when it changes; a group's toggles are exclusive).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A checkbox: keeps its value, shows activeSprite while checked and raises onChange on a change.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    /// <summary>
    /// The toggle whose onChange is being raised.
    /// </summary>
    public static UIToggle current;

    /// <summary>
    /// The sprite shown while the toggle is checked.
    /// </summary>
    public UIWidget activeSprite;

    /// <summary>
    /// Raised after the value has changed.
    /// </summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>
    /// Toggles of one group (not 0) are exclusive: checking one unchecks the others, and a click does not uncheck it.
    /// </summary>
    public int group;

    /// <summary>
    /// Whether the toggle checks itself when it starts (raising onChange).
    /// </summary>
    public bool startsActive;

    [SerializeField]

    private bool isChecked;

    /// <summary>
    /// Whether the toggle is checked; setting a new value raises onChange.
    /// </summary>
    public bool value
    {
        get { return this.isChecked; }
        set
        {
            if (this.isChecked == value)
            {
                return;
            }

            this.isChecked = value;
            if (value && this.group != 0)
            {
                foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                {
                    if (other != this && other.group == this.group)
                    {
                        other.value = false;
                    }
                }
            }

            if (this.activeSprite != null)
            {
                this.activeSprite.alpha = value ? 1f : 0f;
            }

            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(this.onChange);
            current = previous;
        }
    }

    private void Start()
    {
        if (this.startsActive)
        {
            this.value = true;
        }
    }

    /// <summary>
    /// A click flips the value (NGUI sends OnClick to the clicked object).
    /// </summary>
    private void OnClick()
    {
        if (this.enabled && (this.group == 0 || !this.value))
        {
            this.value = !this.value;
        }
    }
}
