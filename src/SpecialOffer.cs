using System.Collections;

/// <summary>
/// A special offer shown to the player for the time of its schedule.
/// </summary>
public class SpecialOffer
{
    public SpecialOffer(SpecialOfferConfig config, ScheduledEvent schedule)
    {
        Config = config;
        Schedule = schedule;
    }

    public SpecialOfferConfig Config { get; private set; }

    public ScheduledEvent Schedule { get; private set; }

    /// <summary>
    /// Null when the data has no offer id or no schedule.
    /// </summary>
    public static SpecialOffer FromJsonData(Hashtable data)
    {
        string id = JsonUtil.ExtractString(data, "Id", string.Empty);
        ScheduledEvent schedule = ScheduledEvent.FromData(JsonUtil.ExtractHashtable(data, "Schedule"));
        if (id == string.Empty || schedule == null)
        {
            return null;
        }
        return new SpecialOffer(new SpecialOfferConfig { Id = id }, schedule);
    }

    /// <summary>
    /// Valid while its schedule is active.
    /// </summary>
    public bool IsValid()
    {
        return Config.IsValid() && Schedule != null && Schedule.IsActive();
    }

    public Hashtable ToJson()
    {
        Hashtable data = new Hashtable();
        data["Id"] = Config.Id;
        data["Schedule"] = Schedule.ToJsonData();
        return data;
    }
}
