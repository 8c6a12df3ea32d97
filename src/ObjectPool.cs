/*
 * Reuses instances of prefabs, keeping one list per prefab object. GetObject hands out the first
 * inactive instance, or makes a new one when all are in use, then reparents it, activates it and
 * returns its T component. Restore deactivates an instance and moves it back under the pool's
 * object so it can be handed out again. CreatePool fills a prefab's list ahead of time with
 * inactive instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance;

    private Dictionary<GameObject, List<GameObject>> m_Pools = new Dictionary<GameObject, List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    public void CreatePool(GameObject prefab, int count)
    {
        List<GameObject> pool = GetPool(prefab);
        for (int i = 0; i < count; i++)
        {
            pool.Add(CreateObject(prefab));
        }
    }

    public T GetObject<T>(GameObject prefab, Transform parent) where T : Component
    {
        List<GameObject> pool = GetPool(prefab);
        // An instance counts as free only by being inactive, so one deactivated by other code is
        // also handed out again.
        GameObject obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = CreateObject(prefab);
            pool.Add(obj);
        }

        obj.transform.SetParent(parent);
        obj.SetActive(true);
        // Returns null when the instance has no T, though it has still been activated and taken.
        return obj.GetComponent<T>();
    }

    public void Restore(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(transform);
    }

    private List<GameObject> GetPool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!m_Pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            m_Pools.Add(prefab, pool);
        }
        return pool;
    }

    private GameObject CreateObject(GameObject prefab)
    {
        // Each instance is kept inactive under the pool until GetObject hands it out.
        GameObject obj = Instantiate(prefab);
        obj.SetActive(false);
        obj.transform.SetParent(transform);
        return obj;
    }
}
