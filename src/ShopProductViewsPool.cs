/*
 * Keeps a singleton pool of product views parented under poolPivot. On the first request it
 * collects every ShopProductView under the pivot, including inactive ones, as free views. A
 * request finds the first prefab that can show the product type, throwing if there is none. It
 * then takes up to the requested number of matching free views and instantiates the shortfall from
 * the prefab. Returned views are removed from the free list so they are not handed out twice.
 * PutItems takes views back: it reparents them under the pivot, resets their local position and
 * appends them to the free list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool for shop product views.
/// </summary>
public sealed class ShopProductViewsPool : Singleton<ShopProductViewsPool>
{
    [SerializeField, Tooltip("Reference to the game object, which holds all the game objects in the pool as children.")]
    private Transform poolPivot;
    [SerializeField, Tooltip("Array of prefabs of all available shop product views. ")]
    private ShopProductView[] viewPrefabs;

    /// <summary>
    /// This flag is set after the one-time scan of the pivot's children, so the scan runs only
    /// once; views created later are tracked only through PutItems.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// Holds only free views; an initial capacity of 20 is reserved.
    /// </summary>
    private List<ShopProductView> views = new List<ShopProductView>(20);

    public ShopProductView GetProductView(Type productType)
    {
        if (isInitialized == false)
        {
            Initialize();
        }
        
        var list = GetProductViews(productType, 1);
        // With a count of 1, the list always holds exactly one view, either taken from the pool or
        // newly created.
        return list[0];
    }

    public List<ShopProductView> GetProductViews(Type productType, int count)
    {
        if (isInitialized == false)
        {
            Initialize();
        }

        var prefab = GetSuitablePrefab(productType);
        // The prefab check runs before the pool is searched, so a type without a matching prefab
        // throws even if suitable pooled views exist.
        if (prefab == null)
        {
            throw new ArgumentException(
                string.Format(
                    "There is no views in the pool, which are capable to visualize the shop product of type {0}",
                    productType.Name),
                "UI");
        }
        
        var productViews = GetViewsFromPool(view => view.CanShow(productType), count);
        if (productViews.Count < count)
        {
            // For example, if 5 views are requested and 2 are pooled, 3 are instantiated and
            // appended after the pooled ones.
            var createdViews = CreateProductViews(prefab.gameObject, count - productViews.Count);
            Logger.Log(string.Format("Not enough items for representing {0}. Take {1} from pool and instantiate {2} items.", productType, productViews.Count, createdViews.Count), "UI");
            productViews.AddRange(createdViews);
        }
        
        foreach (var productView in productViews)
        {
            // Newly created views were never in the free list, so only the pooled ones are removed
            // here.
            if (views.Contains(productView))
            {
                views.Remove(productView);
            }
        }
        
        return productViews;
    }

    public void PutItems(params ShopProductView[] productViews)
    {
        foreach (var view in productViews)
        {
            view.transform.parent = poolPivot;
            view.transform.localPosition = Vector3.zero;
        }

        views.AddRange(productViews);
    }

    private void Initialize()
    {
        // The true argument includes components on inactive objects, so hidden views left under
        // the pivot are pooled as well.
        var viewObjects = poolPivot.GetComponentsInChildren<ShopProductView>(true);
        views.AddRange(viewObjects);
        isInitialized = true;
    }

    private ShopProductView GetSuitablePrefab(Type productType)
    {
        foreach (var prefab in viewPrefabs)
        {
            if (prefab.CanShow(productType))
            {
                return prefab;
            }
        }

        return null;
    }

    private List<ShopProductView> GetViewsFromPool(Predicate<ShopProductView> condition, int count)
    {
        var suitableViews = new List<ShopProductView>(views.Count);

        foreach (var view in views)
        {
            if (condition(view))
            {
                suitableViews.Add(view);
                // The loop stops once the requested number is reached. With a count of 0 this
                // check never matches, so every suitable view is returned.
                if (suitableViews.Count == count)
                {
                    break;
                }
            }
        }

        return suitableViews;
    }

    private List<ShopProductView> CreateProductViews(GameObject prefab, int count)
    {
        var instantiatedViews = new List<ShopProductView>(count);
        for (int i = 0; i < count; i++)
        {
            // NGUITools.AddChild instantiates the prefab as a child of the pivot object.
            GameObject go = NGUITools.AddChild(poolPivot.gameObject, prefab);
            ShopProductView view = go.GetComponent<ShopProductView>();
            instantiatedViews.Add(view);
        }

        return instantiatedViews;
    }
}
