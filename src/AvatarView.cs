/*
 * Shows a remote avatar image on a UITexture and falls back to a bundled default texture.
 * Initialize records the URL and, while the object is active, LoadTexture first tries an image
 * saved earlier under the URL's file name. If there is none, it starts ImageDownload, which saves
 * a successful download as JPG for next time. OnEnable resets the texture to the default and
 * reapplies the recorded URL, so a URL given while inactive is loaded once the object appears.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public sealed class AvatarView : MonoBehaviour
{
    private Texture defaultTexture;
    private string cachedAvatarUrl;
    private Texture2D cachedTexture;
    private UITexture avatarTexture;
    private bool needUpdate;

    private UITexture AvatarTexture
    {
        get
        {
            if (avatarTexture == null)
            {
                InitializeAvatarTexture();
            }

            return avatarTexture;
        }
    }

    public void Initialize(string avatarUrl)
    {
        // URLs containing ".gif" are ignored, and whatever is currently shown stays.
        if (string.IsNullOrEmpty(avatarUrl) || avatarUrl.Contains(".gif"))
        {
            return;
        }

        // This is true only when the URL differs from the last one, so repeated calls with the
        // same URL reuse cachedTexture instead of loading again.
        needUpdate = cachedAvatarUrl != avatarUrl;
        cachedAvatarUrl = avatarUrl;
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            LoadTexture(avatarUrl);
        }
    }

    private void OnEnable()
    {
        InitializeAvatarTexture();
        if (!string.IsNullOrEmpty(cachedAvatarUrl))
        {
            LoadTexture(cachedAvatarUrl);
        }
    }

    private void LoadTexture(string avatarUrl)
    {
        if (needUpdate)
        {
            cachedTexture = LoadFromCache(avatarUrl);
            if (cachedTexture == null)
            {
                StartCoroutine(ImageDownload(avatarUrl));
            }
        }
        else
        {
            // For the same URL as before, the held texture is reapplied, because OnEnable has just
            // reset the texture to the default; with no texture held, only the disk cache is
            // tried.
            if (cachedTexture == null)
            {
                cachedTexture = LoadFromCache(avatarUrl);
            }
            else
            {
                AvatarTexture.mainTexture = cachedTexture;
            }
        }

        cachedAvatarUrl = avatarUrl;
    }

    private Texture2D LoadFromCache(string avatarUrl)
    {
        string filename = GetFilenameFromUrl(avatarUrl);
        var data = NGUITools.Load(filename);
        Texture2D texture = null;

        if (data != null)
        {
            // LoadImage resizes the texture to the decoded image, so 100x100 is only the starting
            // size.
            texture = new Texture2D(100, 100, TextureFormat.RGB24, false);
            texture.LoadImage(data);
            AvatarTexture.mainTexture = texture;
            needUpdate = false;
        }

        return texture;
    }

    private IEnumerator ImageDownload(string avatarUrl)
    {
        WWW www = new WWW(avatarUrl);
        yield return www;

        // A newer URL arrived during the download, so this stale result is dropped rather than
        // overwriting the newer avatar.
        if (avatarUrl != cachedAvatarUrl)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            cachedTexture = www.texture;
            AvatarTexture.mainTexture = www.texture;
            NGUITools.Save(GetFilenameFromUrl(avatarUrl), www.texture.EncodeToJPG(100));
            needUpdate = false;
        }
        else
        {
            AvatarTexture.mainTexture = defaultTexture;
            Debug.LogWarning(www.error);
        }
    }

    private void InitializeAvatarTexture()
    {
        // Passing true also searches inactive children; the first match is used.
        UITexture[] components = GetComponentsInChildren<UITexture>(true);
        if (components.Length == 0)
        {
            Logger.LogError("Can't find avatar texture.", "UI");
            return;
        }

        avatarTexture = components[0];

        IResourceHelper resourceHelper = new ResourcesHelper();
        defaultTexture = resourceHelper.LoadTexture("UI/VK_Default.png");
        avatarTexture.mainTexture = defaultTexture;
    }

    private string GetFilenameFromUrl(string url)
    {
        // Only the last path segment is kept: an AbsolutePath of "/a/b/photo.jpg" gives
        // "photo.jpg" and the query is ignored, so URLs ending in the same file name share one
        // cache file.
        var uri = new Uri(url);
        var localpath = uri.AbsolutePath;
        return System.IO.Path.GetFileName(localpath);
    }
}
