using UnityEngine;

/// <summary>
/// Small badge with a number, whose sliced background stretches to fit the number; a count of zero
/// hides the badge.
/// </summary>
public sealed class UISlicedCounter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the number.")]
    private UILabel countLabel;

    [SerializeField]
    [Tooltip("Sliced background that stretches to fit the number.")]
    private UISprite background;

    [SerializeField]
    [Tooltip("Object shown while the count is above zero.")]
    private GameObject view;

    [SerializeField]
    [Tooltip("Largest number written; larger counts are written as this number and a plus.")]
    private int maxShownCount = 99;

    [SerializeField]
    [Tooltip("Narrowest width of the background.")]
    private int minBackgroundWidth = 32;

    [SerializeField]
    [Tooltip("Space between the number and each side of the background.")]
    private int horizontalPadding = 8;

    /// <summary>
    /// Gets the count shown last.
    /// </summary>
    public int Count { get; private set; }

    /// <summary>
    /// Shows the count, or hides the badge when it is zero or less.
    /// </summary>
    /// <param name="count">The number to show.</param>
    public void Show(int count)
    {
        this.Count = count;
        bool isVisible = count > 0;

        if (this.view != null)
        {
            this.view.SetActive(isVisible);
        }

        if (!isVisible)
        {
            return;
        }

        if (this.countLabel != null)
        {
            this.countLabel.text = count > this.maxShownCount ? this.maxShownCount + "+" : count.ToString();

            if (this.background != null)
            {
                this.background.width = Mathf.Max(this.minBackgroundWidth, this.countLabel.width + 2 * this.horizontalPadding);
            }
        }
    }
}
