using System.Collections;

/// <summary>
/// One saved part of the player's data. Init registers the profile's events and Clean unregisters
/// them, so a profile only follows the game while its player is the current one.
/// </summary>
public abstract class Profile {
	protected Profile(Hashtable data) {
	}

	public virtual void Init() {
		RegisterEvents();
	}

	public virtual void Clean() {
		UnregisterEvents();
	}

	protected virtual void RegisterEvents() {
	}

	protected virtual void UnregisterEvents() {
	}

	public abstract Hashtable ToJsonData();
}
