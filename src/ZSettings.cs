/*
 * Holds fixed float constants per scene layer; Camera is the lowest at -100 and Skybox the highest
 * at 200.
 */
using UnityEngine;

public static class ZSettings
{
    public const float Camera     = -100f;
    public const float Fog        = 5f;
    public const float Ground     = -2f;
    public const float Skybox     = 200f;
    public const float Background = 90f;
    public const float Water      = -1f;
    public const float Entity     = 10f;
}
