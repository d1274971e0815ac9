using System;

/// <summary>
/// Parameters of a game session: the location, and a time of day to force (Invalid to use the
/// location's own time).
/// </summary>
public class GameParams
{
    private TimeOfDay _timeOfDay;

    public GameParams(LocationConfig location, TimeOfDay timeOfDay = TimeOfDay.Invalid)
    {
        Location = location;
        _timeOfDay = timeOfDay;
    }

    public LocationConfig Location { get; private set; }

    public TimeOfDay GetTimeOfDay()
    {
        return _timeOfDay;
    }

    /// <summary>
    /// Hours to add to currentTime to land at the start of the forced period today.
    /// </summary>
    public double GetTimeOffset(DateTime currentTime)
    {
        return _timeOfDay.GetDelay(currentTime);
    }
}
