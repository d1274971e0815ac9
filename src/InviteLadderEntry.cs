using System.Collections;

/// <summary>
/// One rung of the invite ladder: the reward for the nth friend playing, the friend who filled it,
/// and whether its reward is not yet earned, ready or redeemed.
/// </summary>
public class InviteLadderEntry {
	public InviteLadderEntry(int inviteCount, string friendId, LadderRewardState state) {
		InviteCount = inviteCount;
		FriendId = friendId;
		State = state;
	}

	public int InviteCount { get; private set; }

	/// <summary>
	/// The friend's ValnevexId; null for a rung nobody filled yet.
	/// </summary>
	public string FriendId { get; private set; }

	public LadderRewardState State { get; private set; }

	public string RewardId {
		get { return Databases.InviteLadderDB.GetRewardId(InviteCount); }
	}

	public static InviteLadderEntry FromJsonData(Hashtable data) {
		return new InviteLadderEntry(JsonUtil.ExtractInt(data, "InviteCount", 0),
			JsonUtil.ExtractString(data, "FriendId", null),
			EnumUtil.Parse(JsonUtil.ExtractString(data, "State"), LadderRewardState.notReady));
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["InviteCount"] = InviteCount;
		data["FriendId"] = FriendId;
		data["State"] = State.ToString();
		return data;
	}

	/// <summary>
	/// A ready reward becomes redeemed and is handed out through the invite reward event.
	/// </summary>
	public void RedeemReward() {
		if(State == LadderRewardState.ready) {
			State = LadderRewardState.redeemed;
			IReward reward = RewardFactory.Create(RewardId);
			if(reward != null) {
				GameEvents.OnInviteRewardRedeemed(reward);
			}
		}
	}
}
