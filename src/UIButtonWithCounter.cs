/*
 * Wraps a button and a counter: it re-raises the button's clicks as its own Click event and passes
 * counts to the counter.
 */
using System;
using UnityEngine;

public sealed class UIButtonWithCounter : UIWidgetContainer
{
    [SerializeField]
    private UIEventButton button;
    
    [SerializeField]
    private UISlicedCounter counter;
    
    /// <summary>
    /// Starts as an empty delegate, so raising Click with no subscribers does not throw.
    /// </summary>
    public event Action Click = delegate { };

    #region UnityMessages

    private void Awake()
    {
        // Subscribed in Awake, so clicks are forwarded only once Awake has run.
        button.Click += Button_Click;
    }
    
    #endregion // UnityMessages

    #region Public
    
    public void UpdateCounter(int count)
    {
        counter.Show(count);
    }

    #endregion // Public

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
