using System;
using UnityEngine;

/// <summary>
/// Icon of a mission type that tells about the type when tapped.
/// </summary>
public sealed class UIMissionTypeIconView : MonoBehaviour
{
    private const string IconPrefix = "MissionType";

    [SerializeField]
    [Tooltip("Icon of the mission type.")]
    private UISprite icon;

    [SerializeField]
    [Tooltip("Button over the icon.")]
    private UIEventButton button;

    private Action onClick;

    /// <summary>
    /// Gets the shown mission type.
    /// </summary>
    public MissionType MissionType { get; private set; }

    private void Awake()
    {
        if (this.button != null)
        {
            this.button.Click += this.Button_Click;
        }
    }

    /// <summary>
    /// Shows the mission type; its icon is the sprite named "MissionType" and the type, for
    /// example "MissionTypeLadder".
    /// </summary>
    /// <param name="missionType">The mission type.</param>
    /// <param name="isInteractive">True when tapping the icon calls back.</param>
    /// <param name="onIconClick">Called when the icon is tapped.</param>
    public void Setup(MissionType missionType, bool isInteractive, Action onIconClick)
    {
        this.MissionType = missionType;
        this.onClick = onIconClick;
        this.icon.SetSpritePicture(IconPrefix + missionType);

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
