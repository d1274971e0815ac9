/*
 * Offsets the global clock by a per-scene number of hours and tracks which period of the day the
 * shifted time falls in. A Setup overload must run before Update starts checking. Each overload
 * raises TimeOfDayChanged once, and Update raises it again, setting IsNewTimeOfDay, whenever the
 * period changes.
 */
using UnityEngine;
using System;

public class TimeOfDayManager : MonoBehaviour
{
    private TimeOfDay _currentTimeOfDay;
	
    private bool _isInitialized;

	public double TimeOffset
	{
		get;
		private set;
	}
	
	public bool IsNewTimeOfDay
	{
		get;
		protected set;
	}
	
	public void Setup(GameParams gameParams)
	{
		TimeOfDay tod = gameParams.GetTimeOfDay();
		if (tod != TimeOfDay.Invalid)
		{
			// GetCurrentTime here still uses the TimeOffset from before this call, which is 0 on a
			// fresh instance.
			Setup(gameParams.GetTimeOffset(GetCurrentTime()));
		}
		else
		{
			// Use the location if the time of day is invalid
			Setup(gameParams.Location);
		}
	}

	public void Setup(LocationConfig locationConfig)
	{
		WorldConfig worldConfig = Databases.WorldDB.GetWorldConfig(locationConfig.WorldId);
		this.TimeOffset = worldConfig.TimeOffset;
		
        _currentTimeOfDay = GlobalTimeManager.GetTimeOfDayFromTime(GetCurrentTime());

		DateTime localTime = Player.Current.Locations.GetLocalTime(locationConfig.Id);
		bool sameDate = GetCurrentTime().Date == localTime.Date;
		bool sameTOD = _currentTimeOfDay == GlobalTimeManager.GetTimeOfDayFromTime(localTime);
		
		// True unless the player's stored local time for this location has both the same date and
		// the same period as now.
		IsNewTimeOfDay = !(sameDate && sameTOD);

		GameEvents.OnTimeOfDayChanged(_currentTimeOfDay);
		
		_isInitialized = true;
	}

    private void Setup(double timeOffset)
    {
        this.TimeOffset = timeOffset;

		IsNewTimeOfDay = false;

        _currentTimeOfDay = GlobalTimeManager.GetTimeOfDayFromTime(GetCurrentTime());

		GameEvents.OnTimeOfDayChanged(_currentTimeOfDay);
		
        _isInitialized = true;
    }
	
	private void Update()
	{
		if (_isInitialized)
		{
			UpdateTimeOfDay(GetCurrentTime());
		}
	}
	
	public string GetCurrentTimeString()
	{
        return GlobalTimeManager.GetFormattedTimeString(GetCurrentTime());
	}

    public DateTime GetCurrentTime()
    {
        return AutoSingleton<GlobalTimeManager>.Instance.GetCurrentTime().AddHours(TimeOffset);
    }

    public TimeOfDay GetCurrentTimeOfDay()
    {
        return _currentTimeOfDay;
    }

    private void UpdateTimeOfDay(DateTime currentTime)
    {
        TimeOfDay newTOD = GlobalTimeManager.GetTimeOfDayFromTime(currentTime);

        if (newTOD != _currentTimeOfDay)
        {            
            _currentTimeOfDay = newTOD;
			IsNewTimeOfDay = true;
            GameEvents.OnTimeOfDayChanged(newTOD);				
        }
    }

    public DateTime GetTimeOfDayStartTime(TimeOfDay tod)
    {
		// Shifting back by the dawn hour makes 00:00 to 03:59 count as the previous day. At 02:00
		// on the 10th, Night resolves to 22:00 on the 9th.
		DateTime currentTime = GetCurrentTime().AddHours(-GlobalTimeManager.StartOfDawn); // Dawn is really the start of the day.
        int todStartHour = GlobalTimeManager.GetTimeOfDayStartHour(tod);
        return currentTime.Date.AddHours(todStartHour);
    }
}
