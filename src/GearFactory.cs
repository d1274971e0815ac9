/// <summary>
/// Builds Gear instances. A charge of int.MaxValue makes the gear unlimited.
/// </summary>
public static class GearFactory {
	public static Gear CreateGear(string gearId, int charge, string uid) {
		return new Gear(gearId, charge, uid, 0);
	}
}
