public enum AppRequestType
{
    appRequestInvite,
    appRequestDeleteFriendRequest,
    appRequestClaim,
    appRequestChallenge
}
