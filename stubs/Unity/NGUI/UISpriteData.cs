// Stand-in for NGUI's UISpriteData (one sprite's name and place in its atlas).
/// <summary>
/// One sprite of an atlas: its name and rectangle in the atlas texture.
/// </summary>
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";

    public int x;

    public int y;

    public int width;

    public int height;
}
