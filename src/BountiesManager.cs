using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out time-limited bounties: whenever the bounty timer runs out, the bounties are topped up
/// to PlayerBountiesProfile.MAX_BOUNTIES, each on a regular fish of an unlocked location, and the
/// timer starts again.
/// </summary>
public class BountiesManager : AutoSingleton<BountiesManager> {
	private const float REFRESH_SECONDS = 4 * 60 * 60;

	protected override void OnStart() {
		GenerateBounties();
	}

	/// <summary>
	/// The first current bounty found at that location, or null.
	/// </summary>
	public Mission GetBountyForLocation(LocationConfig location) {
		foreach(Mission bounty in Player.Current.Bounties.GetCurrentBounties()) {
			if(bounty.Config.LocationId == location.Id) {
				return bounty;
			}
		}
		return null;
	}

	/// <summary>
	/// Does nothing but wait for the timer while it runs.
	/// </summary>
	public void GenerateBounties() {
		PlayerBountiesProfile profile = Player.Current.Bounties;
		Timer timer = profile.GetTimer();
		if(timer == null || timer.IsDone()) {
			List<Mission> bounties = new List<Mission>();
			List<Mission> candidates = GetCandidates(profile);
			while(profile.GetCurrentBountiesCount() + bounties.Count < PlayerBountiesProfile.MAX_BOUNTIES && candidates.Count > 0) {
				int index = Random.Range(0, candidates.Count);
				bounties.Add(candidates[index]);
				candidates.RemoveAt(index);
			}

			timer = new Timer(REFRESH_SECONDS);
			profile.SetTimer(timer);
			if(bounties.Count > 0) {
				GameEvents.OnBountiesGenerated(bounties);
			}
		}
		AutoSingleton<TimerManager>.Instance.RegisterTimer(timer, t => GenerateBounties());
	}

	/// <summary>
	/// One bounty per regular fish of the unlocked locations that no current bounty is on.
	/// </summary>
	private List<Mission> GetCandidates(PlayerBountiesProfile profile) {
		List<string> hunted = new List<string>();
		foreach(Mission bounty in profile.GetCurrentBounties()) {
			MissionCatchFishSpecific fishBounty = bounty as MissionCatchFishSpecific;
			if(fishBounty != null) {
				hunted.Add(fishBounty.Fish.Id);
			}
		}

		List<Mission> candidates = new List<Mission>();
		foreach(LocationConfig location in Player.Current.Progress.GetUnlockedLocations()) {
			foreach(FishConfig fish in location.GetRegularFishConfigs()) {
				if(!hunted.Contains(fish.Id)) {
					hunted.Add(fish.Id);
					candidates.Add(MissionFactory.CreateBounty(fish, location));
				}
			}
		}
		return candidates;
	}
}
