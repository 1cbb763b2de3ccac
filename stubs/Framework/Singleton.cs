// Stand-in for the framework helper library: Singleton and MonoSingleton.
using UnityEngine;

public class Singleton<T> where T : class, new()
{
    static T instance;

    public static T Instance => instance ??= new T();
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    // The instance field, else a live object of type T, else a new persistent object carrying T.
    public static T Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<T>();
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
