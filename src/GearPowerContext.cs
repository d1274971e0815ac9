/// <summary>
/// The context of a gear power calculation: where the gear is used, i.e. the location being
/// played (LocationConfig.Invalid outside gameplay).
/// </summary>
public class GearPowerContext {
	private GearPowerContext(LocationConfig location) {
		Location = location;
	}

	public LocationConfig Location { get; private set; }

	/// <summary>
	/// Every gear and attribute is used at the location being played.
	/// </summary>
	public static GearPowerContext GetAttributeContext(Gear gear, FisherAttribute attribute) {
		bool playing = GameManager.IsCreated() && GameManager.Instance.Location != null;
		return new GearPowerContext(playing ? GameManager.Instance.Location.Config : LocationConfig.Invalid);
	}
}
