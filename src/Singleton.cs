using UnityEngine;

/// <summary>
/// A singleton for a scene object that may be absent: Instance is the live one, or null.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get { return _instance; }
    }

    public static bool IsCreated()
    {
        return _instance != null;
    }

    private void Awake()
    {
        // The latest object wins: a session being left may still be in its last frame.
        _instance = (T)this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
