/*
 * Names the placements for ads and offers, with Undefined as the last member.
 */
using UnityEngine;

public enum PlacementId
{
    BootPlacement,
    ResumePlacement,
    OfferwallPlacement,
    VideoMuseumClaim,
    VideoRandomRewardClaim,
    DefaultRewardedVideo,
    Undefined
}
