/*
 * Tracks a trade offer, which waits for the receiver to accept or decline.
 */
using UnityEngine;

public enum TradeState
{
    WAITING_RECEIVER,
    RECEIVER_ACCEPTED,
    RECEIVER_DECLINED
}
