/*
 * Defines how a reward is built, and the kinds of fixed reward.
 */
using UnityEngine;

public enum RewardType
{
    fix,
    list,
    table,
    invalid
}

public enum FixRewardType
{
    loot,
    gear,
    boat,
    customize,
    invalid
}
