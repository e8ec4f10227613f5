// Stand-in for NGUI's UIWidgetContainer (the base of NGUI's container components).
using UnityEngine;

/// <summary>
/// Base of NGUI components that hold or control widgets.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
}
