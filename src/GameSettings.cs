using UnityEngine;

/// <summary>
/// Shared look settings.
/// </summary>
public static class GameSettings
{
    public static Color Gray = new Color(0.5f, 0.5f, 0.5f, 1f);
}
