using System.Collections;

/// <summary>
/// The player's aquariums; there is one, the main aquarium.
/// </summary>
public class PlayerAquariumProfile : Profile {
	private AquariumProfile _main;

	public PlayerAquariumProfile(Hashtable data) : base(data) {
		_main = AquariumProfile.FromJsonData(JsonUtil.ExtractHashtable(data, "Main"));
	}

	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Main"] = _main.ToJsonData();
		return data;
	}

	public AquariumProfile GetMain() {
		return _main;
	}
}
