/*
 * A clickable entry that shows one soldier class's name and icon and raises Selected with that
 * class when clicked. InitializeView must run first so that the stored class and the visuals are
 * set.
 */
using System;
using UnityEngine;

public class SoldierClassView : MonoBehaviour
{
    [SerializeField]
    protected UILabel className;

    [Tooltip("Sprite visualizing the soldier's class.")]
    [SerializeField]
    private UISprite soldierClassIcon;

    public event Action<Dranera.PocketTroopers.Common.SoldierClass> Selected;

    public Dranera.PocketTroopers.Common.SoldierClass SoldierClass { get; private set; }

    public void InitializeView(Dranera.PocketTroopers.Common.SoldierClass soldierClass)
    {
        this.SoldierClass = soldierClass;
        this.className.text = soldierClass.ToString();
        
        soldierClassIcon.SetSpritePicture(soldierClass.GetIconName());
    }

    /// <summary>
    /// NGUI sends OnClick to the components of a clicked object; this forwards the stored class to
    /// the Selected listeners.
    /// </summary>
    protected void OnClick()
    {
        this.OnSelected(SoldierClass);
    }

    private void OnSelected(Dranera.PocketTroopers.Common.SoldierClass soldierClass)
    {
        var handler = Selected;
        if (handler != null)
        {
            handler(soldierClass);
        }
    }
}
