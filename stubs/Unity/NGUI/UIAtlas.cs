// Stand-in for NGUI's UIAtlas (a list of named sprites on one texture).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A texture atlas: the named sprites it holds.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField]
    private List<UISpriteData> sprites = new List<UISpriteData>();

    /// <summary>
    /// The sprites of the atlas.
    /// </summary>
    public List<UISpriteData> spriteList
    {
        get { return this.sprites; }
        set { this.sprites = value ?? new List<UISpriteData>(); }
    }

    /// <summary>
    /// The sprite of that name, or null.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        foreach (UISpriteData sprite in this.sprites)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }

        return null;
    }

    /// <summary>
    /// The names of all sprites of the atlas.
    /// </summary>
    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> names = new BetterList<string>();
        foreach (UISpriteData sprite in this.sprites)
        {
            if (sprite != null && !string.IsNullOrEmpty(sprite.name))
            {
                names.Add(sprite.name);
            }
        }

        return names;
    }
}
