/*
 * Immutable pairing of a soldier's portrait parameters with the atlas texture and the region of it
 * that holds the portrait.
 */
using UnityEngine;

public class AvatarImage {
	public AvatarImage(AvatarImageParameters parameters, Texture2D texture, Rect rect) {
		Texture = texture;
		Rect = rect;
		Parameters = parameters;
	}

	public Texture2D Texture { get; private set; }

	public Rect Rect { get; private set; }

    public int SoldierId
    {
        get { return Parameters.SoldierId; }
    }
    
	public AvatarImageParameters Parameters { get; private set; }
}
