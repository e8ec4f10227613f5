/*
 * Shows a TextMeshPro label next to a sprite icon, both in one colour. Setup sets the text and the
 * icon, and hides the sprite when no icon name is given. The colour is kept in textColor and
 * pushed to both on Awake and whenever TextColor or Alpha is set.
 */
using UnityEngine;
using TMPro;

public sealed class UISingleLineLabelWithIcons : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private SpriteMesh sprite;

    [SerializeField]
    private TextMeshPro label;
#pragma warning restore

#pragma warning disable 0649
    [SerializeField]
    private int labelsFontSize = 54;

    [SerializeField]
    private Color textColor = Color.white;
#pragma warning restore

#region Properties

    public float Alpha
    {
        get
        {
            return textColor.a;
        }

        set
        {
            // Only alpha changes; since Color is a struct, the stored field is modified and then
            // reapplied to both parts.
            textColor.a = value;
            SetColor(textColor);
        }
    }

    public Color TextColor
    {
        get
        {
            return this.textColor;
        }

        set
        {
            this.textColor = value;
            this.SetColor(value);
        }
    }
    #endregion

    #region MonoBehaviour callbacks

    private void Awake()
    {
        SetColor(textColor);
    }

#endregion

    public void Setup(string text, string spriteName)
    {
        this.label.text = text;
        // The icon is sized with the inspector's labelsFontSize, not the label's current font
        // size.
        this.SetSpriteIcon(spriteName, labelsFontSize);
    }

    private void SetSpriteVisible(SpriteMesh sprite, bool isVisible)
    {
        sprite.gameObject.SetActive(isVisible);
    }

    private void SetSpriteIcon(string iconName, float fontSize)
    {
        if (!string.IsNullOrEmpty(iconName)) {
            this.SetSpriteVisible(sprite, true);
            sprite.SetSprite(iconName, fontSize);
        } else {
            this.SetSpriteVisible(sprite, false);
        }
    }

    private void SetColor(Color color)
    {
        label.color = color;
        this.sprite.Color = color;
    }
}
