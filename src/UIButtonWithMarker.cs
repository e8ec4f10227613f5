/*
 * Wraps a button and a marker sprite: it re-raises the button's clicks as Click and shows or hides
 * the marker on request.
 */
using System;
using UnityEngine;

public class UIButtonWithMarker : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;

    [SerializeField]
    private UISprite marker;

    /// <summary>
    /// Starts as an empty delegate, so raising Click with no subscribers does not throw.
    /// </summary>
    public event Action Click = delegate { };

    #region UnityMessages

    private void Awake()
    {
        button.Click += Button_Click;
    }

    #endregion // UnityMessages

    public void UpdateMarker(bool isShown)
    {
        // The marker is shown or hidden by activating or deactivating its GameObject.
        marker.gameObject.SetActive(isShown);
    }

    #region Children
    
    private void Button_Click()
    {
        OnButtonClick();
    }
    
    #endregion // Children
   
    #region Event’s behavior

    private void OnButtonClick()
    {
        Click();
    }
    
    #endregion // Event’s behavior
}
