/*
 * Serialises the friend-tournament notice to a JSON Hashtable and back, with keys matching the
 * field names.
 */
using System.Collections;

/// <summary>
/// Payload of the push a player sends friends on creating a custom tournament.
/// </summary>
public struct FriendTournamentContextData
{
    public string ValnevexId;
    public string DisplayName;
    public string TournamentId;
    public ScheduledEvent ScheduleEvent;
    public TournamentEntry Entry;

    public Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["ValnevexId"] = ValnevexId;
        data["DisplayName"] = DisplayName;
        data["TournamentId"] = TournamentId;
        data["ScheduleEvent"] = ScheduleEvent.ToJsonData();
        data["Entry"] = Entry.ToJsonData();
        return data;
    }

    public static FriendTournamentContextData FromJsonData(Hashtable data)
    {
        // A struct local must have every field assigned before it is returned, so a new field
        // needs its own line here or C# rejects the method.
        FriendTournamentContextData context;
        // Missing strings read as empty.
        context.ValnevexId = JsonUtil.ExtractString(data, "ValnevexId", string.Empty);
        context.DisplayName = JsonUtil.ExtractString(data, "DisplayName", string.Empty);
        context.TournamentId = JsonUtil.ExtractString(data, "TournamentId", string.Empty);
        context.ScheduleEvent = ScheduledEvent.FromData(JsonUtil.ExtractHashtable(data, "ScheduleEvent"));
        // Entry falls back to an empty table, so TournamentEntry.FromJsonData always gets one;
        // ScheduleEvent gets no such fallback.
        context.Entry = TournamentEntry.FromJsonData(JsonUtil.ExtractHashtable(data, "Entry", new Hashtable()));
        return context;
    }
}
