using System.Collections.Generic;
using UnityEngine;

public class AssetManager : USingleton<AssetManager>
{
    /// <summary>
    /// The cache is keyed by the path's hash code, so two paths with equal hashes would return the
    /// same entry.
    /// </summary>
    private static Dictionary<int, Object> m_Assets;

    protected AssetManager()
    {
        m_Assets = new Dictionary<int, Object>();
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Creates a Empty GameObject with the selected Component and Adds it to it.
    /// </summary>
    /// <typeparam name="T">The Component you want to add.</typeparam>
    /// <param name="name">The name of the object</param>
    /// <returns>Returns your newly created GameObject.</returns>
    public T CreateAsset<T>(string name = "New GameObject") where T : Component
    {
        GameObject newAsset = new GameObject(name);
        T component = newAsset.AddComponent<T>();

        return component;
    }

    /// <summary>
    /// Get the preset from the Resources Folder and cache it once requested.
    /// </summary>
    /// <typeparam name="T">The Object you want to get.</typeparam>
    /// <param name="asset">The string path that it takes within the Resource Folder.</param>
    /// <returns>Returns your asset that required.</returns>
    public T GetAsset <T>(string asset) where T : Object
    {
        // The key ignores T, so asking for one path under two types returns the first cached
        // object cast with as, which can give null.
        int key = asset.GetHashCode();

        if (m_Assets.ContainsKey(key))
        {
            return m_Assets[key] as T;
        }

        // A failed load is cached as null too, so later calls return null without trying to load
        // again.
        T result = Resources.Load<T>(asset);
        m_Assets.Add(key, result);
        Debug.Log("[AssetManager] - Added '" + asset + "' to Cached Assets as Type: " + typeof(T).ToString());
        return result;
    }

    public T GetAssetComponent<T>(string asset) where T : Component
    {
        GameObject result = GetAsset<GameObject>(asset);
        T component = result.GetComponent<T>();

        return component;
    }

    public override void Clear()
    {
        base.Clear();
        m_Assets.Clear();
    }
}
