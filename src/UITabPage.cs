using System;
using UnityEngine;

/// <summary>
/// One page of a tab control: a tab (a toggle with a name and an icon) and the content that is
/// shown while the tab is selected.
/// </summary>
public abstract class UITabPage : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Toggle of the tab; its group makes the tabs exclusive.")]
    private UIToggle tabToggle;

    [SerializeField]
    [Tooltip("Label with the name of the tab.")]
    private UILabel nameLabel;

    [SerializeField]
    [Tooltip("Icon of the tab.")]
    private UISprite iconSprite;

    [SerializeField]
    [Tooltip("Content shown while the tab is selected.")]
    private GameObject content;

    /// <summary>
    /// Raised when the page gets selected.
    /// </summary>
    public event Action Selected;

    /// <summary>
    /// Raised when the page loses the selection.
    /// </summary>
    public event Action Deselected;

    /// <summary>
    /// Gets a value indicating whether the page is selected.
    /// </summary>
    public bool IsSelected { get; private set; }

    protected virtual void Awake()
    {
        if (this.tabToggle != null)
        {
            EventDelegate.Add(this.tabToggle.onChange, this.TabToggle_Changed);
        }
    }

    /// <summary>
    /// Writes the name and the icon of the tab.
    /// </summary>
    /// <param name="name">The name of the tab.</param>
    /// <param name="iconName">The name of the icon's sprite.</param>
    public void Setup(string name, string iconName)
    {
        if (this.nameLabel != null)
        {
            this.nameLabel.text = name;
        }

        if (this.iconSprite != null && !string.IsNullOrEmpty(iconName))
        {
            this.iconSprite.SetSpritePicture(iconName);
        }
    }

    /// <summary>
    /// Selects or deselects the page: its content shows or hides and the subscribers are told.
    /// </summary>
    /// <param name="isSelected">True to select the page.</param>
    public virtual void SetSelected(bool isSelected)
    {
        bool wasSelected = this.IsSelected;
        this.IsSelected = isSelected;

        if (this.content != null)
        {
            this.content.SetActive(isSelected);
        }

        if (this.tabToggle != null && this.tabToggle.value != isSelected)
        {
            this.tabToggle.value = isSelected;
        }

        if (isSelected == wasSelected)
        {
            return;
        }

        Action handler = isSelected ? this.Selected : this.Deselected;
        if (handler != null)
        {
            handler();
        }
    }

    private void TabToggle_Changed()
    {
        if (this.tabToggle.value != this.IsSelected)
        {
            this.SetSelected(this.tabToggle.value);
        }
    }
}
