using UnityEngine;

/// <summary>
/// Gameplay special effects, each a prefab played under a given parent.
/// </summary>
public class GameSpecialFXManager : PrefabSingleton<GameSpecialFXManager>
{
    /// <summary>
    /// Plays the stamp of a rating (prefab "FXRatingStamp" + rating, e.g. FXRatingStampS); null
    /// when there is none.
    /// </summary>
    public Transform PlayRatingStampFX(Transform parent, Rating rating)
    {
        Object prefab = Resources.Load("FXRatingStamp" + rating);
        if (prefab == null)
        {
            Debug.LogWarning("No rating stamp effect for " + rating);
            return null;
        }

        GameObject fx = Instantiate(prefab) as GameObject;
        if (fx == null)
        {
            return null;
        }
        fx.transform.SetParent(parent, false);
        return fx.transform;
    }
}
