/*
 * Bit flags in one byte, so several steering behaviors can combine in one value.
 */
using UnityEngine;

[System.Flags]
public enum FishSteeringBehavior : byte
{
	None,
	Seek = (1 << 0),
	Flee = (1 << 1),
	Wander = (1 << 2),
	Avoid = (1 << 3),
    AvoidSurface = (1 << 4),
    Orbit = (1 << 5)
}
