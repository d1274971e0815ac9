/*
 * Pairs a float Value with the float Conversion that goes with it.
 */
using UnityEngine;

public struct ConversionEntry
{
    public float Value;
    public float Conversion;
};
