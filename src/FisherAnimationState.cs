/*
 * Names the fisher's animation states, from normal through struggling, moods and casting.
 */
using UnityEngine;

public enum FisherAnimationState
{
    normal,
    struggle,
    bigStruggle,
    sad,
    happy,
    excited,
    cast
}
