/*
 * Keeps a static map from tag value to scene object so any code can find an object by tag. Each
 * instance adds itself in Awake and removes its tag's entry in OnDestroy. GetObject reads the map
 * first; on a miss it scans the loaded tag components, caches the first match and returns it, or
 * logs a warning and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GameObjectTag : MonoBehaviour
{
    [SerializeField]
    private GameObjectTagName tagName = GameObjectTagName.AirStrikeMode;

    public GameObjectTagName Tag
    {
        get { return this.tagName; }
    }

    /// <summary>
    /// Static, so one map is shared by every instance and outlives scene changes; it holds at most
    /// one object per tag.
    /// </summary>
    private static Dictionary<GameObjectTagName, GameObject> taggedGameObjectsCache = new Dictionary<GameObjectTagName, GameObject>();

    private void Awake()
    {
        Add(this.tagName, this.gameObject);
    }
    
    private void OnDestroy()
    {
        this.Remove();
    }

    public static GameObject GetObject(GameObjectTagName tag)
    {
        if (taggedGameObjectsCache.ContainsKey(tag))
        {
            return taggedGameObjectsCache[tag];
        }

        var gameObjectsTagList = FindObjectsOfType<GameObjectTag>();
        foreach (var gameObjectTag in gameObjectsTagList)
        {
            if (gameObjectTag.Tag == tag)
            {
                var go = gameObjectTag.gameObject;
                Add(gameObjectTag.Tag, go);
                return go;
            }
        }

        Logger.LogWarning(string.Format("Cannot find game object with tag: {0}", tag));
        return null;
    }

    private static void Add(GameObjectTagName tag, GameObject go)
    {
        // The first object registered for a tag wins; a later object with the same tag is not
        // stored while the earlier entry remains.
        if (!taggedGameObjectsCache.ContainsKey(tag))
        {
            taggedGameObjectsCache[tag] = go;
        }
    }

    private void Remove()
    {
        taggedGameObjectsCache.Remove(this.tagName);
    }
}
