using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine on a persistent host object, so it outlives the object that started it.
/// </summary>
public class ProxyCoroutine : AutoSingleton<ProxyCoroutine>
{
    public static Coroutine Go(Func<IEnumerator> routine)
    {
        return Instance.StartCoroutine(routine());
    }
}
