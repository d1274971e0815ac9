using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The invite ladder: each friend who starts playing fills the next rung, whose reward is then
/// ready to redeem.
/// </summary>
public class PlayerInvitesProfile : Profile {
	private List<InviteLadderEntry> _entries;

	public PlayerInvitesProfile(Hashtable data) : base(data) {
		_entries = new List<InviteLadderEntry>();
		ArrayList entries = JsonUtil.ExtractArrayList(data, "Entries");
		if(entries != null) {
			foreach(object o in entries) {
				Hashtable entry = o as Hashtable;
				if(entry != null) {
					_entries.Add(InviteLadderEntry.FromJsonData(entry));
				}
			}
		}
	}

	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		ArrayList entries = new ArrayList();
		foreach(InviteLadderEntry entry in _entries) {
			entries.Add(entry.ToJsonData());
		}
		data["Entries"] = entries;
		return data;
	}

	public bool HasRewardToRedeem() {
		return _entries.Exists(e => e.State == LadderRewardState.ready);
	}

	/// <summary>
	/// The rung that friend filled, or null.
	/// </summary>
	public InviteLadderEntry FindEntry(string valnevexId) {
		return _entries.Find(e => e.FriendId == valnevexId);
	}

	/// <summary>
	/// The rung of that invite count, from 1; a rung nobody filled is not ready.
	/// </summary>
	public InviteLadderEntry GetEntry(int inviteCount) {
		if(inviteCount >= 1 && inviteCount <= _entries.Count) {
			return _entries[inviteCount - 1];
		}
		return new InviteLadderEntry(inviteCount, null, LadderRewardState.notReady);
	}

	/// <summary>
	/// A new friend fills the next rung while the ladder has one left.
	/// </summary>
	public void AddPlayingFriend(string valnevexId) {
		if(FindEntry(valnevexId) == null && _entries.Count < Databases.InviteLadderDB.GetMaxInviteCount()) {
			_entries.Add(new InviteLadderEntry(_entries.Count + 1, valnevexId, LadderRewardState.ready));
		}
	}
}
