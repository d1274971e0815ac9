/*
 * Names the fisher's upgradable stats, with Invalid set to -1 before them.
 */
using UnityEngine;

public enum FisherAttribute
{
    Invalid = -1,
    LineTensionMax,
    ReelSpeed,
    LineLength,
    CastDistance,
    Capacity,
}
