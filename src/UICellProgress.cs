using UnityEngine;

/// <summary>
/// Value out of a maximum drawn on a cell progress bar, one cell a point.
/// </summary>
public sealed class UICellProgress : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Bar that draws the value; the one on this object when empty.")]
    private UICellProgressBar bar;

    private int value;
    private int maxValue;

    /// <summary>
    /// Gets or sets the value, kept between zero and the maximum.
    /// </summary>
    public int Value
    {
        get { return this.value; }
        set
        {
            this.value = Mathf.Clamp(value, 0, this.maxValue);
            this.Redraw();
        }
    }

    /// <summary>
    /// Gets or sets the maximum, which is also the number of cells.
    /// </summary>
    public int MaxValue
    {
        get { return this.maxValue; }
        set
        {
            this.maxValue = Mathf.Max(0, value);
            this.value = Mathf.Min(this.value, this.maxValue);
            this.Redraw();
        }
    }

    private UICellProgressBar Bar
    {
        get
        {
            if (this.bar == null)
            {
                this.bar = GetComponent<UICellProgressBar>();
            }

            return this.bar;
        }
    }

    private void Redraw()
    {
        if (this.Bar != null)
        {
            this.Bar.Set(this.value, this.maxValue);
        }
    }
}
