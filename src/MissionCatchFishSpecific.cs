/*
 * Counts a catch when the caught fish's config Id matches Fish, whatever the location id. The
 * description names the fish through a localized text, and the fish's id is saved as FishId
 * alongside the base mission data.
 */
using System.Collections;

/// <summary>
/// A mission to catch one given fish, wherever it is caught.
/// </summary>
public class MissionCatchFishSpecific : Mission {
	public MissionCatchFishSpecific(MissionConfig config, FishConfig fish, int rewardAmount, EventContextIncome context)
		: base(config, MissionType.catchFishSpecific, 1, rewardAmount, context) {
		Fish = fish;
	}

	public FishConfig Fish { get; private set; }

	public override LocalizedText GetDescription() {
		return new LocalizedText("txt_missionCatchFishSpecific", new LocalizedText(Fish.GetName()));
	}

	protected override bool Accepts(FishProfile fish, string locationId) {
		return fish.Config.Id == Fish.Id;
	}

	public override Hashtable ToJsonData() {
		Hashtable data = base.ToJsonData();
		data["FishId"] = Fish.Id;
		return data;
	}
}
