/// <summary>
/// The weather of a location; Default is the location's usual weather, the others follow
/// WeatherEffect names.
/// </summary>
public enum WeatherState
{
    Default,
    Rain,
    Storm,
    Clear,
    Snow,
    Snowstorm
}
