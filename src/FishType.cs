/*
 * Sorts fish into regular and special kinds, plus all to mean both.
 */
using UnityEngine;

public enum FishType
{
    regular,
    special,
    all
}
