/*
 * Gives the state of one ladder reward: redeemed, ready or not yet ready.
 */
using UnityEngine;

public enum LadderRewardState
{
    redeemed,
    ready,
    notReady
}
