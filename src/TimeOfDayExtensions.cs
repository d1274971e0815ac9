/*
 * Extension methods on TimeOfDay that give the hours until a period starts, its element, and its
 * localized name.
 */
using UnityEngine;
using System;

public static class TimeOfDayExtensions
{
    public static double GetDelay(this TimeOfDay timeOfDay, DateTime now)
    {
        // The result can be negative and never wraps to the next day. At 10:30, Dusk gives 18 −
        // 10.5 = 7.5 hours, and Dawn gives 4 − 10.5 = −6.5.
        switch (timeOfDay)
        {
            case TimeOfDay.Dawn:
                return GlobalTimeManager.StartOfDawn - now.TimeOfDay.TotalHours;
            case TimeOfDay.Day:
                return GlobalTimeManager.StartOfDay - now.TimeOfDay.TotalHours;
            case TimeOfDay.Dusk:
                return GlobalTimeManager.StartOfDusk - now.TimeOfDay.TotalHours;
            case TimeOfDay.Night:
                return GlobalTimeManager.StartOfNight - now.TimeOfDay.TotalHours;
        }

        return 0.0;
    }

    public static Element GetElement(this TimeOfDay timeOfDay)
    {
        switch (timeOfDay)
        {
            case TimeOfDay.Dawn:
                return Element.Light;
            case TimeOfDay.Day:
                return Element.Grass;
            case TimeOfDay.Dusk:
                return Element.Fire;
            case TimeOfDay.Night:
                return Element.Dark;
        }

        return Element.None;
    }

    public static LocalizedText GetName(this TimeOfDay timeOfDay)
    {
        // The enum name is appended to the key, e.g. txt_timeOfDayDusk.
        return new LocalizedText("txt_timeOfDay" + timeOfDay.ToString());
    }
};
