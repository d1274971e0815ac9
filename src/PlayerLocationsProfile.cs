/*
 * Holds a LocationProfile per location id, loaded from the top-level entries of the data and
 * written back the same way. Leaving a gameplay location stores its state, creating the profile on
 * first leave. The queries return fixed defaults for locations that were never saved.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

public class PlayerLocationsProfile : Profile {
	private Dictionary<string, LocationProfile> _locations;

	public PlayerLocationsProfile(Hashtable data) : base(data) {
		_locations = new Dictionary<string, LocationProfile>();
		// Every string key whose value is a Hashtable becomes a location. Other entries are
		// ignored. ToJsonData writes no "Type" key, so the keys stay location ids only.
		foreach(object key in data.Keys) {
			string locationId = key as string;
			if(locationId != null) {
				Hashtable locationData = data[locationId] as Hashtable;
				if(locationData != null) {
					_locations[locationId] = LocationProfile.FromJsonData(locationData);
				}
			}
		}
    }
	
	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		foreach(KeyValuePair<string, LocationProfile> kvp in _locations) {
			string locationId = kvp.Key;
			LocationProfile profile = kvp.Value;
			data[locationId] = profile.ToJson();
		}
		return data;
    }
    
    protected override void RegisterEvents() {
		GameEvents.GameplayLocationLeftEvent += OnLocationLeft;
    }
    
    protected override void UnregisterEvents() {
		GameEvents.GameplayLocationLeftEvent -= OnLocationLeft;
    }
    
    private void OnLocationLeft(GameplayLocation location) {
		if(location != null) {
			string locationId = location.Config.Id;
			
			// The first departure from a location creates its profile, so unvisited locations have
			// no entry.
			if(!_locations.ContainsKey(locationId)) {
				_locations[locationId] = new LocationProfile();
			}
			
			_locations[locationId].SaveLocationState(location);
		}
    }
    
    public List<FishProfile> GetFishPopulation(string locationId) {
		if(_locations.ContainsKey(locationId)) {
			return _locations[locationId].FishPopulation;
		}
		
		// A new empty list each call, not stored, so adding to it changes nothing.
		return new List<FishProfile>();
    }
    
    public WeatherState GetWeather(string locationId) {
		if(_locations.ContainsKey(locationId)) {
			return _locations[locationId].Weather;
		}
		
		return WeatherState.Default;
    }
    
    public DateTime GetLocalTime(string locationId) {
		if(_locations.ContainsKey(locationId)) {
			return _locations[locationId].LocalTime;
		} 
		
		// DateTime.MinValue stands for a location with no saved state.
		return DateTime.MinValue;
    }

    public Dictionary<string, WeatherState> GetAllWeatherStates() {
		Dictionary<string, WeatherState> allWeathers = new Dictionary<string, WeatherState>();
		foreach(string locationId in _locations.Keys) {
			// Only saved locations appear in the result. Each one is read through GetWeather.
			allWeathers[locationId] = GetWeather(locationId);
		}
		
		return allWeathers;
    }
}
