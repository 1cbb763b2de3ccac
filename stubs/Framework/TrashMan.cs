// Stand-in for the TrashMan pooling library: recycle bins by prefab name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrashManRecycleBin
{
    public GameObject prefab;
    public bool automaticallyRecycleParticleSystems;
    public event Action<GameObject> onDespawnedEvent;
    [NonSerialized] internal Stack<GameObject> pool;

    internal void Despawned(GameObject go) => onDespawnedEvent?.Invoke(go);
}

public class TrashMan : MonoBehaviour
{
    public static TrashMan instance;
    public List<TrashManRecycleBin> recycleBinCollection = new List<TrashManRecycleBin>();
    readonly Dictionary<string, TrashManRecycleBin> bins = new Dictionary<string, TrashManRecycleBin>();

    void Awake()
    {
        instance = this;
        foreach (TrashManRecycleBin bin in recycleBinCollection)
        {
            bin.pool = new Stack<GameObject>();
            bins[bin.prefab.name] = bin;
        }
    }

    static TrashManRecycleBin Bin(string name) => instance.bins.TryGetValue(name, out TrashManRecycleBin bin) ? bin : null;

    // A pooled instance or a new one, detached to the scene root, placed and activated.
    public static GameObject spawn(string prefabName, Vector3 position = default, Quaternion rotation = default)
    {
        TrashManRecycleBin bin = Bin(prefabName);
        if (bin == null)
        {
            Debug.LogError("TrashMan: no recycle bin for " + prefabName);
            return null;
        }
        GameObject go;
        if (bin.pool.Count > 0) go = bin.pool.Pop();
        else
        {
            go = Instantiate(bin.prefab);
            go.name = bin.prefab.name;
        }
        go.transform.SetParent(null, false);
        go.transform.localPosition = position;
        go.SetActive(true);
        // A particle system emits nothing here, so it is done at once: back to its bin next frame.
        if (bin.automaticallyRecycleParticleSystems) despawnAfterDelay(go, 0);
        return go;
    }

    // Fires the bin's onDespawnedEvent, then deactivates and re-parents under the TrashMan;
    // an object without a bin is destroyed.
    public static void despawn(GameObject go)
    {
        if (go == null) return;
        TrashManRecycleBin bin = Bin(go.name);
        if (bin == null)
        {
            Destroy(go);
            return;
        }
        if (bin.pool.Contains(go)) return;
        bin.Despawned(go);
        go.SetActive(false);
        go.transform.SetParent(instance.transform, false);
        bin.pool.Push(go);
    }

    public static void despawnAfterDelay(GameObject go, float seconds) => instance.StartCoroutine(DespawnLater(go, seconds));

    static IEnumerator DespawnLater(GameObject go, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        despawn(go);
    }
}
