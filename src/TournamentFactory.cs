using System.Collections;
using UnityEngine;

/// <summary>
/// Tournament Factory.
/// </summary>
public class TournamentFactory
{
    public TournamentFactory()
    {

    }

    /// <summary>
    /// Create a tournament from a TournamentConfig template.
    /// </summary>
    public static Tournament Create(TournamentConfig config)
    {        
        ModeConfig modeConfig = Databases.ModeDB.GetModeConfig(config.ModeId);        
        ScheduledEvent schedule = config.GetScheduledEvent();
        Mode mode = ModeFactory.Create(modeConfig);
        if (mode != null)
        {
            // Tournaments started in the same window share a seed, so every player gets the same
            // mode setup. Throws if the schedule is null.
            mode.Seed = (int)schedule.StartDate.Ticks;
        }        
        return new Tournament(config, mode, schedule);
    }

    /// <summary>
    /// Create a tournament from a JSon object.
    /// </summary>
    public static Tournament Create(Hashtable ht)
    {        
        return new Tournament(ht);
    }   
}
