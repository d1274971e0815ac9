/*
 * Keeps a persistent, accelerated game clock. OnAwake seeds it from the real time since local
 * midnight multiplied by _timeScale, and a coroutine then advances it every frame by the same
 * factor. Static helpers sort an hour into dawn, day, dusk or night using the public StartOf
 * fields, and map each period back to its start hour.
 */
using UnityEngine;
using System;
using System.Collections;

public class GlobalTimeManager : AutoSingleton<GlobalTimeManager>
{
	public static int StartOfDawn = 4;
	public static int StartOfDay = 8;
	public static int StartOfDusk = 18;
	public static int StartOfNight = 22;

	public float TimeScale
	{
		get { return _timeScale; }
	}
	
	private DateTime _currentTime;
	public float _timeScale = 60.0f;
	
	protected override void OnAwake()
	{
		base.OnAwake();
		
		TimeSpan localTime = DateTime.Now - DateTime.Now.Date;
		DateTime time = DateTime.MinValue;
		time = time.AddMonths(1);
		
		// Seed example with the default scale of 60: at 01:00 local, 3600 s × 60 = 216000 s, which
		// is 60 hours past the base date, so the clock reads 12:00.
		_currentTime = time.AddSeconds(localTime.TotalSeconds * _timeScale);

		DontDestroyOnLoad(this);

		StartCoroutine(UpdateTimeCR());
	}
	
	private IEnumerator UpdateTimeCR()
	{
		while (true)
		{
			// Unscaled delta keeps the clock running when Time.timeScale is changed or set to
			// zero.
			_currentTime = _currentTime.AddSeconds(_timeScale * Time.unscaledDeltaTime);
			yield return null;
		}
	}
	
	public static string GetFormattedTimeString(DateTime time)
	{
		return time.ToString("HH:mm");
	}
	
	public DateTime GetCurrentTime()
	{
		return _currentTime;
	}

	public static TimeOfDay GetTimeOfDayFromTime(DateTime time)
	{
		TimeOfDay tod = TimeOfDay.Day;

		int hour = time.Hour;
        if (hour >= StartOfDawn && hour < StartOfDay)
        {
            tod = TimeOfDay.Dawn;
        }
        else if (hour >= StartOfDay && hour < StartOfDusk)
        {
            tod = TimeOfDay.Day;
        }
        else if (hour >= StartOfDusk && hour < StartOfNight)
        {
            tod = TimeOfDay.Dusk;
        }
        else if (hour >= StartOfNight || hour < StartOfDawn)
        {
            tod = TimeOfDay.Night;
        }

        return tod;
	}

	public static int GetTimeOfDayStartHour(TimeOfDay tod)
	{
		switch (tod)
		{
			case TimeOfDay.Dawn:
				return StartOfDawn;
			case TimeOfDay.Day:
				return StartOfDay;
			case TimeOfDay.Dusk:
				return StartOfDusk;
			case TimeOfDay.Night:
				return StartOfNight;
		}

		return 0;
	}
}
