/*
 * Shows one preparation-mode button. Taps on its event button are re-raised as ButtonTap with the
 * button's configured mode. The button shows either a count or a refill icon, and it marks
 * selection by recoloring the text label and making the highlight sprite fully opaque. Awake
 * subscribes the tap and clears selection, while Initialize stores the two label colors that every
 * later selection change uses.
 */
using System;
using System.Globalization;
using UnityEngine;

public sealed class BattleSetupButton : MonoBehaviour
{
    public event Action<BattlePreparationMode> ButtonTap;

    [SerializeField]
    private UILabel textLable;

    [SerializeField]
    private UILabel valueLable;

    [SerializeField]
    private UIEventButton eventButton;

    [SerializeField]
    private UISprite highlightSprite;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UISprite refillIcon;

    [SerializeField]
    private BattlePreparationMode buttonType = BattlePreparationMode.AttackSettings;

    private Color defaultLableColor;

    private Color highlightLableColor;

    public BattlePreparationMode ButtonType
    {
        get
        {
            return this.buttonType;
        }
    }

    /// <summary>
    /// Derived from the highlight sprite rather than a stored flag: true only when alpha is within
    /// Epsilon of 1, which Highlight sets exactly.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return Mathf.Abs(this.highlightSprite.alpha - 1) < Mathf.Epsilon;
        }
    }

    /// <summary>
    /// Runs before any Initialize call, so this first reset uses whatever the color fields hold at
    /// that point.
    /// </summary>
    private void Awake()
    {
        SetSelected(false);
        eventButton.Click += OnButtonTap;
    }

    private void OnDisable() 
    { 
        SetSelected(false); 
    }

    public void Initialize(Color defaultColor, Color highlightColor)
    {
        this.defaultLableColor = defaultColor;
        this.highlightLableColor = highlightColor;

        this.textLable.color = defaultColor;
    }

    public void SetValueLabel(int count)
    {
        valueLable.text = count.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Three outcomes. A disabled button hides both the count and the icon. An enabled button with
    /// count 3 shows the label "3". An enabled button with count 0 or less shows only the refill
    /// icon.
    /// </summary>
    public void SetupView(Color buttonColor, int count, bool isEnabled)
    {
        background.color = buttonColor;

        if (isEnabled)
        {
            if (count > 0)
            {
                refillIcon.gameObject.SetActive(false);
                valueLable.gameObject.SetActive(true);
                SetValueLabel(count);
            }
            else
            {
                refillIcon.gameObject.SetActive(true);
                valueLable.gameObject.SetActive(false);
            }
        }
        else
        {
            refillIcon.gameObject.SetActive(false);
            valueLable.gameObject.SetActive(false);
        }
    }

    public void SetSelected(bool isSelected)
    {
        Highlight(isSelected);
    }

    private void Highlight(bool highlight)
    {
        this.textLable.color = highlight ? highlightLableColor : defaultLableColor;
        this.highlightSprite.alpha = highlight ? 1 : 0;
    }

    /// <summary>
    /// The null check covers a tap arriving when nothing has subscribed to ButtonTap.
    /// </summary>
    private void OnButtonTap()
    {
        if (ButtonTap != null)
        {
            ButtonTap(ButtonType);
        }
    }
}
