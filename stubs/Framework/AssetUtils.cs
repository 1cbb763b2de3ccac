// Stand-in for the framework helper library: AssetUtils (Resources folders per asset kind).
using UnityEngine;

public static class AssetUtils
{
    public static GameObject GetView(string path, object owner = null, bool cache = false) => Resources.Load("Prefabs/Views/" + path) as GameObject;
    public static GameObject GetGame(string path, object owner = null) => Resources.Load("Prefabs/Game/" + path) as GameObject;
    public static GameObject GetParticle(string path) => Resources.Load("Prefabs/Particles/" + path) as GameObject;
    public static Material GetMaterial(string name) => new Material { name = name };

    public static GameObject AddViewByPrefab(GameObject prefab, GameObject parent, int index = -1) => Object.Instantiate(prefab, parent.transform);
}
