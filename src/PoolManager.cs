/*
 * Reuses GameObjects created from prefabs, grouped by resource path. GetObject reactivates the
 * first inactive instance in that path's list, or else instantiates a new copy of the prefab that
 * ResourceManager loads and adds it to the list. ReturnObject only deactivates the object, which
 * makes it available again. ClearAll replaces the dictionary without destroying the instances it
 * held.
 */
using System.Collections.Generic;
using UnityEngine;

//对象池
public class PoolManager
{
    private static PoolManager instance;

    private Dictionary<string, List<GameObject>> pool;

    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PoolManager();
            }

            return instance;
        }
    }

    private PoolManager()
    {
        pool = new Dictionary<string, List<GameObject>>();
    }

    public GameObject GetObject(string dir)
    {
        GameObject obj;
        List<GameObject> list;
        if (pool.ContainsKey(dir))
        {
            list = pool[dir];
        }
        else
        {
            list = new List<GameObject>();
            pool[dir] = list;
        }

        for (int i = 0; i < list.Count; i++)
        {
            obj = list[i];
            // An instance counts as free only by being inactive, so an object deactivated by any
            // other code is handed out again too.
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        obj = GameObject.Instantiate<GameObject>(ResourceManager.Instance.GetObject(dir));
        list.Add(obj);
        return obj;
    }

    public void ReturnObject(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void ClearAll()
    {
        pool = new Dictionary<string, List<GameObject>>();
    }
}
