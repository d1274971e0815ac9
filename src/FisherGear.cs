/*
 * Defines the kinds of power gear can grant and the contexts in which a power applies.
 */
using UnityEngine;

public enum GearPowerType
{
    invalid = -1,
    cast,
    length,
    power,
    powerWorld,
    speed,
    value,
    xp
}

public enum GearPowerContextType
{
    attribute,
    xp,
    value
}
