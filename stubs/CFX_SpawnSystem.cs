// Stand-in for the Cartoon FX effects pool (third-party code that no registry serves): a small working
// pool that reuses hidden instances of a prefab and makes a new one where none is free.
using System.Collections.Generic;
using UnityEngine;

public static class CFX_SpawnSystem
{
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject GetNextObject(GameObject prefab, bool activate)
    {
        if (!pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            pools[prefab] = pool = new List<GameObject>();
        }
        pool.RemoveAll(instance => !instance);
        GameObject next = pool.Find(instance => !instance.activeSelf);
        if (next == null)
        {
            next = Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
            pool.Add(next);
        }
        if (activate)
        {
            next.SetActive(true);
        }
        return next;
    }
}
