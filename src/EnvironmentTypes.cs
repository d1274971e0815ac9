/*
 * Defines times of day and weather effects, each with an Invalid member set to -1.
 */
using UnityEngine;

public enum TimeOfDay
{
    Dawn,
    Day,
    Dusk,
    Night,
    Invalid = -1
}

public enum WeatherEffect
{
    Rain,
    Storm,
    Clear,
    Snow,
    Snowstorm,
    Invalid = -1
}
