using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Icon of a soldier class that tells about the class when tapped.
/// </summary>
public sealed class UISoldierClassIconView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Icon of the class.")]
    private UISprite icon;

    [SerializeField]
    [Tooltip("Button over the icon.")]
    private UIEventButton button;

    private Action onClick;

    /// <summary>
    /// Gets the shown class.
    /// </summary>
    public SoldierClass SoldierClass { get; private set; }

    private void Awake()
    {
        if (this.button != null)
        {
            this.button.Click += this.Button_Click;
        }
    }

    /// <summary>
    /// Shows the class.
    /// </summary>
    /// <param name="soldierClass">The class.</param>
    /// <param name="isInteractive">True when tapping the icon calls back.</param>
    /// <param name="onIconClick">Called when the icon is tapped.</param>
    public void Setup(SoldierClass soldierClass, bool isInteractive, Action onIconClick)
    {
        this.SoldierClass = soldierClass;
        this.onClick = onIconClick;
        this.icon.SetSpritePicture(soldierClass.GetIconName());

        if (this.button != null)
        {
            this.button.isEnabled = isInteractive;
        }
    }

    private void Button_Click()
    {
        if (this.onClick != null)
        {
            this.onClick();
        }
    }
}
