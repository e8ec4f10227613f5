/*
 * A base for list items whose background alternates between two colors. IsEven writes the color
 * and reads parity back by comparing the background with EvenColor.
 */
using UnityEngine;

public abstract class UIAlternantBackItemView : MonoBehaviour
{
    [SerializeField]
    private UISprite background;

    public bool IsEven
    {
        get
        {
            // Parity is not stored, so any color other than EvenColor, including one set
            // elsewhere, reads as odd.
            return background.color == EvenColor;
        }

        set
        {
            background.color = (value) ? EvenColor : OddColor;
        }
    }

    protected virtual Color32 EvenColor
    {
        get
        {
            return new Color32(128, 121, 76, 255);
        }
    }

    protected virtual Color32 OddColor
    {
        get
        {
            return new Color32(151, 142, 89, 255);
        }
    }

    protected virtual UISprite Background
    {
        get
        {
            return background;
        }
    }
}
