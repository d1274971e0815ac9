/*
 * Converts one aquarium to and from a JSON Hashtable, keeping its fish as a list under the key
 * "Fish".
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One aquarium: the fish the player keeps in it.
/// </summary>
public class AquariumProfile {
	public AquariumProfile() {
		Fish = new List<FishProfile>();
	}

	public List<FishProfile> Fish { get; private set; }

	public static AquariumProfile FromJsonData(Hashtable data) {
		AquariumProfile aquarium = new AquariumProfile();
		// A missing "Fish" array leaves the aquarium empty.
		ArrayList fish = JsonUtil.ExtractArrayList(data, "Fish");
		if(fish != null) {
			foreach(object o in fish) {
				FishProfile fp = FishProfile.FromJsonData(o as Hashtable);
				// Entries that give no profile or an invalid config are dropped, so loading and
				// then saving removes them.
				if(fp != null && fp.Config.IsValid()) {
					aquarium.Fish.Add(fp);
				}
			}
		}
		return aquarium;
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		ArrayList fish = new ArrayList();
		foreach(FishProfile fp in Fish) {
			fish.Add(fp.ToJsonData());
		}
		data["Fish"] = fish;
		return data;
	}
}
