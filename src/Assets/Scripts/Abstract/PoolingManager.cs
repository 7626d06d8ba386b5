/*
 * Reuses inactive copies of prefabs instead of instantiating new ones. Create first scans the
 * shared static list for an inactive record from the same prefab, then moves and reactivates it.
 * Only when none is found does it instantiate, reuse or add a PooledObject record, and append it.
 * Recycle marks the record inactive and deactivates the object, so the next Create for that prefab
 * can hand it back. The list only grows.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoolingManager
{
    private static List<PooledObject> m_Pool = new List<PooledObject>();

    public static GameObject Create(GameObject prefab)
    {
        return Create(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        foreach (PooledObject pooled in m_Pool)
        {
            if (!pooled.Active && pooled.prefab == prefab)
            {
                pooled.Active = true;
                pooled.transform.position = position;
                pooled.transform.rotation = rotation;
                pooled.gameObject.SetActive(true);
                return pooled.gameObject;
            }
        }

        GameObject instance = (GameObject)Object.Instantiate(prefab, position, rotation);
        PooledObject record = instance.GetComponent<PooledObject>();
        if (record == null)
        {
            record = instance.AddComponent<PooledObject>();
        }
        record.prefab = prefab;
        record.Active = true;
        m_Pool.Add(record);
        return instance;
    }

    // Takes any object; only those made by Create come back out of Create.
    public static void Recycle(GameObject obj)
    {
        PooledObject record = obj.GetComponent<PooledObject>();
        if (record != null)
        {
            record.Active = false;
        }
        obj.SetActive(false);
    }
}
