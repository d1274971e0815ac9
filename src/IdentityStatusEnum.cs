/*
 * Reports the state of a player's identity: OK, ready to link, or multiple identities.
 */
using UnityEngine;

public enum IdentityStatusEnum
{
    OK,
    READY_TO_LINK,
    MULTIPLE_IDENTITIES
}
