/*
 * Base for shop product views with a front side and an info side, switched by a
 * ShopProductViewSideFlipping component. Each time the object is enabled it sets the front side
 * directly through SetSide, not FlipToSide. The info button is hooked up in Start: it flips to
 * whichever side is not showing and then raises InfoButtonClick. Start also caches the player's
 * resources for subclasses, so Resources is unset until Start has run.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public abstract class FlippingShopProductView : ShopProductView
{
	#region Event

	public virtual event Action<FlippingShopProductView> InfoButtonClick;

	#endregion

	#region Public Properties

    public ShopProductViewSideFlipping ViewFlipping
    {
        get
        {
            return this.viewFlipping;
        }
    }

    protected PlayerResources Resources
    {
        get;
        private set;
    }

	#endregion

	#region Private Members

	[SerializeField]
	[Tooltip("Game object, responsible for animation of the view sides' flipping.")]
	private ShopProductViewSideFlipping viewFlipping;
	[SerializeField]
	[Tooltip("Button, which triggers flipping of the view sides.")]
	private UIEventButton showInfoButton;

	#endregion

	#region Event Handlers

	private void OnEnable()
	{
		this.Reset();
	}

    private void Start()
    {
        this.Resources = GameContext.Game.Player.Resources;
        this.showInfoButton.Click += ShowInfoButton_Click;
    }

	#endregion

	#region Public Methods

    public override void EnableInfoButton()
    {
        this.showInfoButton.gameObject.SetActive(true);
    }

    public override void DisableInfoButton()
    {
        this.showInfoButton.gameObject.SetActive(false);
    }

    public void HideInfo()
    {
        this.viewFlipping.FlipToSide(true);
    }

    public void Reset()
    {
        this.viewFlipping.SetSide(true);
    }

	#endregion

	#region Private Methods

    private void ShowInfoButton_Click()
    {
        // This toggles the sides: from the front it flips to the back, and from the back it flips
        // to the front, since true means front here, as in HideInfo and Reset.
        this.viewFlipping.FlipToSide(!this.viewFlipping.IsFrontSide);

        this.OnInfoButtonClick(this);
    }

	private void OnInfoButtonClick(FlippingShopProductView view)
	{
		// Copying the delegate to a local first means the null check and the call both see the
		// same subscriber list.
		Action<FlippingShopProductView> handler = this.InfoButtonClick;
		if (handler != null)
		{
			handler(view);
		}
	}

	#endregion
}
