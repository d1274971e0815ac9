/*
 * Builds one Achievement per configured achievement, marked completed and claimed from the saved
 * id lists, and keeps them in step with the player's stats. Init feeds every achievement its
 * current general stat before calling the base Init. After that, the stat events pass each change
 * on to every achievement as the general total. ToJsonData saves only the ids of completed and
 * claimed achievements, and the counters query the same list.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's achievements, one per achievement config, completed as the general stats grow.
/// </summary>
public class PlayerAchievementsProfile : Profile {
	private Player _player;
	private List<Achievement> _achievements;

	public PlayerAchievementsProfile(Player player, Hashtable data) : base(data) {
		_player = player;
		List<string> completed = ExtractIds(data, "Completed");
		List<string> claimed = ExtractIds(data, "Claimed");
		_achievements = new List<Achievement>();
		foreach(AchievementConfig config in Databases.AchievementDB.GetAchievementConfigs()) {
			// Only configs in the database get an achievement, so saved ids without a config are
			// not carried over and disappear on the next save. A new config starts neither
			// completed nor claimed.
			_achievements.Add(new Achievement(config, completed.Contains(config.Id), claimed.Contains(config.Id)));
		}
	}

	private static List<string> ExtractIds(Hashtable data, string key) {
		List<string> ids = new List<string>();
		ArrayList list = JsonUtil.ExtractArrayList(data, key);
		if(list != null) {
			foreach(object o in list) {
				ids.Add(o as string);
			}
		}
		return ids;
	}

	/// <summary>
	/// Stats reached while the achievements were not followed count too.
	/// </summary>
	public override void Init() {
		foreach(Achievement achievement in _achievements) {
			achievement.UpdateStat(achievement.Config.Stat, _player.Stats.GetGeneralStat(achievement.Config.Stat));
		}
		base.Init();
	}

	protected override void RegisterEvents() {
		GameEvents.StatsGeneralUpdatedEvent += OnStatsUpdated;
		GameEvents.StatsWorldUpdatedEvent += OnStatsUpdated;
		GameEvents.StatsFishUpdatedEvent += OnStatsUpdated;
	}

	protected override void UnregisterEvents() {
		GameEvents.StatsGeneralUpdatedEvent -= OnStatsUpdated;
		GameEvents.StatsWorldUpdatedEvent -= OnStatsUpdated;
		GameEvents.StatsFishUpdatedEvent -= OnStatsUpdated;
	}

	/// <summary>
	/// Builds a new table holding only the two id lists; base.ToJsonData is not called.
	/// </summary>
	public override Hashtable ToJsonData() {
		ArrayList completed = new ArrayList();
		ArrayList claimed = new ArrayList();
		foreach(Achievement achievement in _achievements) {
			if(achievement.IsCompleted) {
				completed.Add(achievement.Config.Id);
			}
			if(achievement.IsClaimed) {
				claimed.Add(achievement.Config.Id);
			}
		}
		Hashtable data = new Hashtable();
		data["Completed"] = completed;
		data["Claimed"] = claimed;
		return data;
	}

	/// <summary>
	/// A world or fish stat changes the general stat too, which sums them when it is not recorded
	/// itself.
	/// </summary>
	private void OnStatsUpdated(StatsType type, double value) {
		double general = _player.Stats.GetGeneralStat(type);
		foreach(Achievement achievement in _achievements) {
			// Every achievement receives every update, whatever its own stat.
			achievement.UpdateStat(type, general);
		}
	}

	public int GetCompletedAchievementCount() {
		return _achievements.FindAll(a => a.IsCompleted).Count;
	}

	public int GetTotalAchievementCount() {
		return _achievements.Count;
	}

	public List<Achievement> GetClaimableAchievements() {
		// An achievement saved as claimed but not completed is never claimable.
		return _achievements.FindAll(a => a.IsCompleted && !a.IsClaimed);
	}

	public int GetClaimableAchievementCount() {
		return GetClaimableAchievements().Count;
	}
}
