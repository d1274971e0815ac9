/*
 * Debug popup for in-game cheats. It keeps the location and the weather manager given to Create,
 * opens the cheat fish list for that location, and switches the weather effects.
 */
using UnityEngine;


public class PopupInGameCheat :  PopupContent{

	private LocationConfig _locationConfig;
	private LocationWeatherManager _weatherManager;

    public static Popup Create(LocationConfig location, LocationWeatherManager weather) {
		return Create<PopupInGameCheat>("CHEATS").Setup(location, weather);
	}

	private Popup Setup(LocationConfig location, LocationWeatherManager weather) {
		_locationConfig = location;
		_weatherManager = weather;
		return Popup;
	}

    public void ShowFishCheatPopup() {
        // The cheat list is pushed with normal priority before Pop is called. Which popup Pop
        // removes is decided by PopupManager.
        AutoSingleton<PopupManager>.Instance.Push(PopupFishList.CreateCheat(_locationConfig), PopupPriority.normal);
        AutoSingleton<PopupManager>.Instance.Pop();
    }
	public void WeatherCalm()
	{
		// Each weather method calls the manager stored by Setup, so calling one with a null
		// manager throws a NullReferenceException.
		_weatherManager.TransitionToEffect(WeatherEffect.Clear);
	}
	public void WeatherSnow()
	{
		_weatherManager.TransitionToEffect(WeatherEffect.Snow);
	}
	public void WeatherSnowstorm()
	{
		_weatherManager.TransitionToEffect(WeatherEffect.Snowstorm);
	}
	public void WeatherRain()
	{
		_weatherManager.TransitionToEffect(WeatherEffect.Rain);
	}
	public void WeatherStorm()
	{
		_weatherManager.TransitionToEffect(WeatherEffect.Storm);
	}
	
	
	
	public void SpeedUpTime()
	{
	}
	public void SlowTime()
	{
	}
	public void AddHour()
	{
	}
	public void SubtractHour()
	{
	}
	public void SkipToDawn()
	{
	}
	public void SkipToDay()
	{
	}
	public void SkipToDusk()
	{
	}
	public void SkipToNight()
	{
	}
}
