/*
 * Singleton that renders a portrait for each soldier listed by an IAvatarImagesData source and
 * packs all portraits into one shared atlas texture. Initialize stores the source and subscribes
 * to its change event, which only sets a dirty flag. GetAvatarImage rebuilds every image lazily on
 * the first request after that. A rebuild shows the hidden root and renders each soldier through
 * renderCamera into its own texture, using either the shared avatar rebuilt from the genome or a
 * temporary legendary prefab. It then packs those textures into the atlas, destroys them, and
 * pairs each parameter set with its packed rect.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using UnityEngine;

public class AvatarImageCreator : Singleton<AvatarImageCreator> 
{
    /// <summary>
    /// The atlas starts at 4x4 and PackTextures grows it as needed, up to 1024 pixels per side.
    /// </summary>
    private const int INITIAL_ATLAS_SIZE = 4;
    private const int MAX_ATLAS_SIZE = 1024;
    private const int PADDING = 0;

	private readonly List<AvatarImage> avatarImages = new List<AvatarImage>();

    /// <summary>
    /// Starts true, so the first GetAvatarImage call always builds the images even without a change
    /// event.
    /// </summary>
    private bool needToCreateAvatars = true;

    [SerializeField] private Vector2 size = new Vector2(128, 128);
    [SerializeField] private SoldierAvatar avatar;
    [SerializeField] private Camera renderCamera;
    [SerializeField] private GameObject root;

    private Texture2D atlasTexture;
    private IAvatarImagesData avatarImagesData;

    protected override void Awake()
    {
        base.Awake();
        // The rendering rig stays hidden except while portraits are being rendered.
        root.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // This class owns the atlas texture it created, so it destroys it along with itself.
        if (atlasTexture != null)
        {
            Destroy(atlasTexture);
        }
    }

    public void Initialize(IAvatarImagesData armyAvatarImagesData)
    {
        needToCreateAvatars = true;
        avatarImagesData = armyAvatarImagesData;
        avatarImagesData.AvatarParametersChanged += AvatarImagesData_AvatarParametersChanged;
        ClearImages();
    }

    public AvatarImage GetAvatarImage(int soldierId)
    {
        // Lasy avatar images updating.
        if (needToCreateAvatars)
        {
            CreateAvatarImages();
            needToCreateAvatars = false;
        }

        AvatarImage image = GetImage(soldierId);

        if (image != null)
        {
            return image;
        }

        // Reached when the current data has no entry with this id; callers get an exception
        // instead of null.
        throw new InvalidOperationException(string.Format("Can't find avatar image for the soldier with id {0}. Please use CreateAvatarImages method to recreate avatar's images.", soldierId));
    }

    private void AvatarImagesData_AvatarParametersChanged()
    {
        needToCreateAvatars = true;
    }

    private void ClearImages()
    {
        avatarImages.Clear();
    }

    private void CreateAvatarImages()
    {
        avatarImages.Clear();
        AvatarImageParameters[] imagesData = avatarImagesData.GetAvatarImagesData();
        var textures = new List<Texture2D>();

        root.SetActive(true);

        foreach (AvatarImageParameters imageData in imagesData)
        {
            Texture2D texture = null;
            if(SoldierClassUtils.IsLegendarySoldier(imageData.SoldierClass))
            {
                // The shared avatar is hidden so that only the legendary prefab is in front of the
                // camera.
                avatar.gameObject.SetActive(false);
                IResourceHelper helper = new ResourcesHelper();
                GameObject prefabAvatar = helper.LoadPrefab(string.Format("Soldiers/LegendaryAvatars/{0}", imageData.SoldierClass));
                GameObject legendaryAvatar = (GameObject)Instantiate(prefabAvatar);
                legendaryAvatar.transform.parent = this.root.transform;
                legendaryAvatar.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                legendaryAvatar.transform.localPosition = Vector3.zero;
                texture = Render();
                // Destroy is deferred to the end of the frame, so the instance is deactivated
                // first to keep it out of the next soldier's render in this same loop.
                legendaryAvatar.SetActive(false);
                Destroy(legendaryAvatar);
            }
            else
            {
                avatar.gameObject.SetActive(true);
                // Portraits are always built in the Normal state, so they never show scars.
                avatar.BuildAvatar(imageData.SoldierClass, imageData.Genome, AvatarState.Normal);
                texture = Render();
            }
            textures.Add(texture);
        }
        
        root.SetActive(false);

        // The same atlas object is reused across rebuilds, so AvatarImage objects made earlier
        // point at a texture whose contents get overwritten here.
        Texture2D atlasTexture = GetAtlasTexture();
        // Rects come back in the order of the input textures, which follows imagesData, so index i
        // pairs each parameter set with its own region. Unity returns them as UV coordinates from
        // 0 to 1.
        Rect[] rects = atlasTexture.PackTextures(textures.ToArray(), PADDING, MAX_ATLAS_SIZE);

        foreach (Texture2D texture in textures)
        {
            // The content has already been copied into the atlas, so the single-soldier textures
            // are no longer needed.
            Destroy(texture);
        }

        for (int i = 0; i < imagesData.Length; i++)
        {
            var image = new AvatarImage(imagesData[i], atlasTexture, rects[i]);
            avatarImages.Add(image);
        }
    }

    /// <summary>
    /// Linear search that returns the first image with a matching id, or null.
    /// </summary>
    private AvatarImage GetImage(int soldierId)
    {
        foreach (AvatarImage image in avatarImages)
        {
            if (image.SoldierId == soldierId)
            {
                return image;
            }
        }

        return null;
    }

    private Texture2D GetAtlasTexture()
    {
        if (atlasTexture == null)
        {
            atlasTexture = new Texture2D(INITIAL_ATLAS_SIZE, INITIAL_ATLAS_SIZE, TextureFormat.ARGB32, false);
            atlasTexture.wrapMode = TextureWrapMode.Clamp;
        }

        return atlasTexture;
    }

    private Texture2D Render()
    {
        int width = (int) size.x;
        int height = (int) size.y;
        // Renders into a temporary texture with a 16-bit depth buffer and copies it into a new
        // Texture2D. ReadPixels reads from RenderTexture.active, so the target is set as active
        // before reading, and afterwards active is cleared, the camera target is reset and the
        // temporary texture is released.
        RenderTexture rt = RenderTexture.GetTemporary(width, height, 16);
        renderCamera.targetTexture = rt;
        renderCamera.Render();
        RenderTexture.active = rt;
        var screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply(false);
        RenderTexture.active = null;
        renderCamera.targetTexture = null;
        RenderTexture.ReleaseTemporary(rt);
        return screenShot;
    }
}
