// Stand-in for NGUI's UICenterOnChild (centres a scroll view on its nearest child).
using UnityEngine;

/// <summary>
/// Centres a scroll view on its child nearest the centre.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
}
