using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of inactive copies of a prefab, so effects are reused instead of created for every hit.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();

    public static void CreatePool<T>(this T prefab, int size) where T : Component
    {
        List<Component> pool = getPool(prefab);
        while (pool.Count < size)
        {
            T copy = (T)Object.Instantiate(prefab);
            copy.gameObject.SetActive(false);
            pool.Add(copy);
        }
    }

    /// <summary>
    /// Activates a free copy at that position, or makes a new one when every copy is in use.
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        List<Component> pool = getPool(prefab);
        pool.RemoveAll(c => c == null);
        Component free = pool.Find(c => !c.gameObject.activeSelf);
        if (free == null)
        {
            free = Object.Instantiate(prefab) as Component;
            pool.Add(free);
        }
        free.transform.position = position;
        free.gameObject.SetActive(true);
        return (T)free;
    }

    private static List<Component> getPool(Component prefab)
    {
        List<Component> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<Component>();
            pools[prefab] = pool;
        }
        return pool;
    }
}
