using UnityEngine;

/// <summary>
/// A persistent singleton that creates itself on first use: a new GameObject named after the type,
/// holding the component, kept across scene loads.
/// </summary>
public abstract class AutoSingleton<T> : MonoBehaviour where T : AutoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is created again.
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                _instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    public static bool IsCreated()
    {
        return _instance != null;
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Debug.LogWarning("A second " + typeof(T).Name + " was created; it is destroyed.");
            Destroy(this);
            return;
        }
        _instance = (T)this;
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
