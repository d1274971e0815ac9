/// <summary>
/// One achievement: reaching its config's target on a general stat completes it, and claiming it
/// hands out its reward once.
/// </summary>
public class Achievement {
	public Achievement(AchievementConfig config, bool isCompleted, bool isClaimed) {
		Config = config;
		IsCompleted = isCompleted;
		IsClaimed = isClaimed;
	}

	public AchievementConfig Config { get; private set; }

	public bool IsCompleted { get; private set; }

	public bool IsClaimed { get; private set; }

	public void UpdateStat(StatsType type, double value) {
		if(!IsCompleted && type == Config.Stat && value >= Config.Target) {
			IsCompleted = true;
		}
	}

	public void Claim() {
		if(IsCompleted && !IsClaimed) {
			IsClaimed = true;
			GameEvents.OnAchievementClaimed(this);
		}
	}
}
