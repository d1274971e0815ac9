/*
 * Keeps the running location's WeatherState, set from the saved profile by Setup and changed by
 * TransitionToEffect.
 */
using UnityEngine;

/// <summary>
/// Holds the weather of the running location.
/// </summary>
public class LocationWeatherManager : MonoBehaviour
{
    public WeatherState State { get; private set; }

    public LocationWeatherManager Setup(WeatherState state)
    {
        State = state;
        return this;
    }

    public void TransitionToEffect(WeatherEffect effect)
    {
        if (effect == WeatherEffect.Invalid)
        {
            Debug.LogWarning("Invalid weather effect");
            return;
        }

        // The effect's name is parsed as a WeatherState; a name with no matching state gives
        // Default.
        State = EnumUtil.Parse(effect.ToString(), WeatherState.Default);
    }
}
