using System.Collections;

/// <summary>
/// Payload of the push telling a player that their first place on a leaderboard was beaten.
/// </summary>
public struct TournamentScoreContextData
{
    public string ValnevexId;
    public string DisplayName;
    public string LeaderboardId;

    public Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["ValnevexId"] = ValnevexId;
        data["DisplayName"] = DisplayName;
        data["LeaderboardId"] = LeaderboardId;
        return data;
    }

    public static TournamentScoreContextData FromJsonData(Hashtable data)
    {
        TournamentScoreContextData context;
        context.ValnevexId = JsonUtil.ExtractString(data, "ValnevexId", string.Empty);
        context.DisplayName = JsonUtil.ExtractString(data, "DisplayName", string.Empty);
        context.LeaderboardId = JsonUtil.ExtractString(data, "LeaderboardId", string.Empty);
        return context;
    }
}
