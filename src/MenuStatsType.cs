/*
 * Lists the stats menu views, with invalid set to -1 before general, world and fish.
 */
using UnityEngine;

[System.Serializable]
public enum MenuStatsType
{
    invalid = -1,
    general,
    world,
    fish
}
