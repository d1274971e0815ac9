using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Extension methods shared by the game's scripts.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Runs the action on the next frame, through a coroutine of the behaviour.
    /// </summary>
    public static Coroutine YieldAndExecute(this MonoBehaviour mb, Action action)
    {
        return mb.StartCoroutine(YieldAndExecuteCR(action));
    }

    private static IEnumerator YieldAndExecuteCR(Action action)
    {
        yield return null;
        action();
    }

    /// <summary>
    /// The text of a string id in the current language; any other text comes back as it is.
    /// </summary>
    public static string Localize(this string id)
    {
        return LocalizationManager.GetString(id, LocalizationManager.Language);
    }

    public static void SetLayerRecursive(this GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetLayerRecursive(layer);
        }
    }
}
