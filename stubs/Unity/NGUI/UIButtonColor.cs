// Stand-in for NGUI's UIButtonColor (the colours a button shows in each state).
using UnityEngine;

/// <summary>
/// The colours a button shows when idle, hovered, pressed and disabled.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
    /// <summary>
    /// The object whose widget is tinted (the button itself when null).
    /// </summary>
    public GameObject tweenTarget;

    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

    public Color disabledColor = Color.grey;

    /// <summary>
    /// The colour shown when idle.
    /// </summary>
    [field: SerializeField]
    public Color defaultColor { get; set; } = Color.white;
}
