// Stand-in for NGUI's UIFont (a bitmap font asset).
using UnityEngine;

/// <summary>
/// An NGUI bitmap font.
/// </summary>
public class UIFont : MonoBehaviour
{
}
