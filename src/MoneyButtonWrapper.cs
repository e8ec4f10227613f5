/*
 * Shows a blue button with its price view for gold prices and a green one for any other price. A
 * click is forwarded to Click only when the stored resource type matches that button: Gold for
 * blue, Cash for green. SetPrice has to run first; until then resourceType holds the enum's
 * default.
 */
using UnityEngine;

public sealed class MoneyButtonWrapper : MonoBehaviour
{
    [SerializeField]
    private UIEventButton blueButton;

    [SerializeField]
    private UIEventButton greenButton;

    [SerializeField]
    private PriceView blueButtonPriceView;

    [SerializeField]
    private PriceView greenButtonPriceView;

    private PlayerResourceType resourceType;

    public event System.Action Click;

    private void Start()
    {
        greenButton.Click += GreenButton_Click;
        blueButton.Click += BlueButton_Click;
    }

    public void SetPrice(Price price)
    {
        resourceType = price.Type.ToPlayerResourceType();
        bool isBlueButton = price.Type == PriceType.Gold;

        blueButton.gameObject.SetActive(isBlueButton);
        greenButton.gameObject.SetActive(!isBlueButton);

        blueButtonPriceView.gameObject.SetActive(isBlueButton);
        greenButtonPriceView.gameObject.SetActive(!isBlueButton);

        if (isBlueButton)
        {
            blueButtonPriceView.ShowPrice(price);
        }
        else
        {
            greenButtonPriceView.ShowPrice(price);
        }
    }

    private void BlueButton_Click()
    {
        if (resourceType == PlayerResourceType.Gold)
        {
            OnClick();
        }
    }

    private void GreenButton_Click()
    {
        // A non-gold price whose type does not map to Cash still shows the green button, but its
        // clicks are not forwarded.
        if (resourceType == PlayerResourceType.Cash)
        {
            OnClick();
        }
    }

    private void OnClick()
    {
        if (Click != null)
        {
            Click();
        }
    }
}
