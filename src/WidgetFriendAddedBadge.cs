/// <summary>
/// Shows the base badge caption only while the player has an invite reward to redeem, and an empty
/// caption otherwise; while enabled, it recomputes the caption whenever an invite reward is
/// redeemed.
/// </summary>
public class WidgetFriendAddedBadge : WidgetBadge
{
    protected override string GetBadgeCaption()
    {
        if (Player.Current.Invites.HasRewardToRedeem())
        {
            return base.GetBadgeCaption();
        }
        
        return string.Empty;
    }

    void OnEnable()
    {
        GameEvents.InviteRewardRedeemedEvent += OnFriendInviteRewardRedeemed;
    }

    void OnDisable()
    {
        GameEvents.InviteRewardRedeemedEvent -= OnFriendInviteRewardRedeemed;
    }

    private void OnFriendInviteRewardRedeemed(IReward reward)
    {
        UpdateCaption(); 
    }
}
