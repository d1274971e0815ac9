/*
 * Defines the message kinds and message actions used with backend data, each with a -1 fallback
 * member.
 */
using UnityEngine;

public enum BackendMessageType
{
    message,
    friendScore,
    friendCatch,
    friendTournament,
    tournamentScore,
    invalid = -1
}

public enum BackendMessageAction
{
    redeemRewardAction,
    none = -1
};
