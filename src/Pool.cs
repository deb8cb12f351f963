using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out instances of the pooled prefabs, reusing inactive ones. Prefabs are known by name
/// from the Prefabs list given in the scene.
/// </summary>
public class Pool : MonoBehaviour
{
    private static Pool _instance = null;
    public static Pool Instance
    {
        get
        {
            // Lazy lookup serves callers that run before this Awake (Director loads its level in
            // its own Awake).
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<Pool>();
            }
            return _instance;
        }
    }

    public List<PooledGameobject> Prefabs = new List<PooledGameobject>();

    private Dictionary<string, PooledGameobject> _prefabs_by_name;
    private Dictionary<PooledGameobject, List<PooledGameobject>> _instances = new Dictionary<PooledGameobject, List<PooledGameobject>>();

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The prefab of that name, or null when the pool has none.
    /// </summary>
    public PooledGameobject GetPrefab(string p_name)
    {
        // Rebuilt when the list has changed size, so prefabs added after the first call count.
        if (_prefabs_by_name == null || _prefabs_by_name.Count != Prefabs.Count)
        {
            _prefabs_by_name = new Dictionary<string, PooledGameobject>();
            for (int i = 0; i < Prefabs.Count; i++)
            {
                _prefabs_by_name[Prefabs[i].name] = Prefabs[i];
            }
        }
        PooledGameobject prefab;
        _prefabs_by_name.TryGetValue(p_name, out prefab);
        return prefab;
    }

    public PooledGameobject GetInstance(string p_prefab_name)
    {
        PooledGameobject prefab = GetPrefab(p_prefab_name);
        if (prefab == null)
        {
            Debug.LogError("Pool has no prefab " + p_prefab_name);
            return null;
        }
        return GetInstance(prefab);
    }

    /// <summary>
    /// The instance comes back active, so its Awake (first time) and OnEnable have run before the
    /// caller places it.
    /// </summary>
    public PooledGameobject GetInstance(PooledGameobject p_prefab)
    {
        List<PooledGameobject> instances;
        if (!_instances.TryGetValue(p_prefab, out instances))
        {
            instances = new List<PooledGameobject>();
            _instances.Add(p_prefab, instances);
        }

        // Instances destroyed by others (tutorial steps, scrolling blocks) are forgotten; any
        // inactive one is free, whether it was disposed or deactivated itself.
        instances.RemoveAll(i => i == null);
        PooledGameobject instance = instances.Find(i => !i.gameObject.activeSelf);
        if (instance == null)
        {
            GameObject go = UnityEngine.Object.Instantiate(p_prefab.gameObject) as GameObject;
            go.name = p_prefab.name;
            instance = go.GetComponent<PooledGameobject>();
            instances.Add(instance);
        }

        instance.gameObject.SetActive(true);
        return instance;
    }
}
