/*
 * A button that shows at most one of two signs, a marker or a counter, and re-raises its clicks as
 * Click. Showing one sign hides the other, and HideSigns hides both.
 */
using System;
using UnityEngine;

public class UIButtonWithMarkerAndCounter : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;

    [SerializeField]
    private UISprite marker;
    
    [SerializeField]
    private UISlicedCounter counter;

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

    public void ShowMarker()
    {
        marker.gameObject.SetActive(true);
        // The marker and the counter are never shown together.
        HideCounter();
    }

    public void ShowCounter(int count)
    {
        counter.Show(count);
        HideMarker();
    }

    public void HideSigns()
    {
        HideMarker();
        HideCounter();
    }

    private void HideCounter()
    {
        // The counter is hidden by showing zero; unlike the marker, its GameObject stays active.
        counter.Show(0);
    }

    private void HideMarker()
    {
        marker.gameObject.SetActive(false);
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
