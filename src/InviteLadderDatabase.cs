using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The invite ladder: the reward earned for each count of friends invited (columns InviteCount,
/// RewardId).
/// </summary>
public class InviteLadderDatabase : IDatabase
{
    private SortedDictionary<int, string> _ladder = new SortedDictionary<int, string>();

    public string GetConfigName() { return "InviteLadder"; }

    public void ParseConfig(string config)
    {
        _ladder = new SortedDictionary<int, string>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            int count = csv.GetInt(i, "InviteCount");
            if (count > 0)
            {
                _ladder[count] = csv.GetString(i, "RewardId");
            }
        }
    }

    /// <summary>
    /// The invite count of the ladder's last rung; 0 for an empty ladder.
    /// </summary>
    public int GetMaxInviteCount()
    {
        int max = 0;
        foreach (int count in _ladder.Keys)
        {
            max = count;
        }
        return max;
    }

    /// <summary>
    /// The reward of the rung reached with that many invites; null when no rung has that count.
    /// </summary>
    public string GetRewardId(int inviteCount)
    {
        if (_ladder.ContainsKey(inviteCount))
        {
            return _ladder[inviteCount];
        }

        Debug.LogWarning("Invite ladder doesn't have a rung for invite count: " + inviteCount);
        return null;
    }
}
