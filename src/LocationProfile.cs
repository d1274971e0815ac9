/*
 * Stores a location's fish, weather and local time between visits. SaveLocationState copies them
 * from a running GameplayLocation, ToJson writes them out, and FromJsonData reads them back,
 * falling back to the constructor's defaults for anything missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The saved state of one location, taken when the player leaves it: the fish living there, the
/// weather and the location's local time.
/// </summary>
public class LocationProfile {
	public LocationProfile() {
		FishPopulation = new List<FishProfile>();
		Weather = WeatherState.Default;
		LocalTime = DateTime.MinValue;
	}

	public List<FishProfile> FishPopulation { get; private set; }

	public WeatherState Weather { get; private set; }

	public DateTime LocalTime { get; private set; }

	public static LocationProfile FromJsonData(Hashtable data) {
		LocationProfile profile = new LocationProfile();
		ArrayList fish = JsonUtil.ExtractArrayList(data, "Fish");
		if(fish != null) {
			foreach(object o in fish) {
				FishProfile fp = FishProfile.FromJsonData(o as Hashtable);
				// Entries that don't parse, or whose fish config is invalid, are dropped.
				if(fp != null && fp.Config.IsValid()) {
					profile.FishPopulation.Add(fp);
				}
			}
		}
		profile.Weather = EnumUtil.Parse(JsonUtil.ExtractString(data, "Weather", WeatherState.Default.ToString()), WeatherState.Default);
		long ticks = JsonUtil.ExtractLong(data, "LocalTime");
		// Missing or zero ticks give MinValue, whose Ticks is 0, so ToJson writes it back as 0.
		profile.LocalTime = ticks > 0 ? new DateTime(ticks) : DateTime.MinValue;
		return profile;
	}

	public Hashtable ToJson() {
		Hashtable data = new Hashtable();
		ArrayList fish = new ArrayList();
		foreach(FishProfile fp in FishPopulation) {
			fish.Add(fp.ToJsonData());
		}
		data["Fish"] = fish;
		data["Weather"] = Weather.ToString();
		data["LocalTime"] = LocalTime.Ticks;
		return data;
	}

	public void SaveLocationState(GameplayLocation location) {
		// A new list, so later changes to the location's list don't reach the profile; the
		// FishProfile objects in it are not copied.
		FishPopulation = new List<FishProfile>(location.FishPopulation);
		Weather = location.Weather;
		LocalTime = location.LocalTime;
	}
}
