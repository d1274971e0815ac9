/*
 * Gives each subclass a single lasting instance, reached through Instance; each T has its own
 * static slot.
 */
using UnityEngine;

/// <summary>
/// A persistent singleton made on first use from the prefab named after the type.
/// </summary>
public abstract class PrefabSingleton<T> : MonoBehaviour where T : PrefabSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's equality makes a destroyed instance compare as null, so a destroyed instance
            // is recreated on the next access.
            if (_instance == null)
            {
                GameObject go = null;
                // ToString gives the type's full name, namespace included, while the fallback
                // object below uses the short Name.
                Object prefab = Resources.Load(typeof(T).ToString());
                if (prefab != null)
                {
                    go = Instantiate(prefab) as GameObject;
                }
                if (go == null)
                {
                    Debug.LogWarning("No prefab for " + typeof(T) + "; a plain object is used.");
                    go = new GameObject(typeof(T).Name);
                }
                _instance = go.GetComponent<T>();
                if (_instance == null)
                {
                    _instance = go.AddComponent<T>();
                }
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            // An instance placed in a scene claims the slot only if it is empty; a second instance
            // doesn't replace the first.
            _instance = (T)this;
        }
    }

    private void OnDestroy()
    {
        // Only the current instance clears the slot, so destroying an extra copy leaves Instance
        // intact.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
