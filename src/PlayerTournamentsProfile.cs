using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tournaments the player takes part in: the current ones keyed by config id, and the past
/// ones, which a current tournament becomes when it is removed.
/// </summary>
public class PlayerTournamentsProfile : Profile {
	private Dictionary<string, Tournament> _current;
	private List<Tournament> _past;

	public PlayerTournamentsProfile(Hashtable data) : base(data) {
		_current = new Dictionary<string, Tournament>();
		_past = new List<Tournament>();

		foreach(Tournament t in ExtractTournaments(data, "Current")) {
			_current[t.Config.Id] = t;
		}
		_past.AddRange(ExtractTournaments(data, "Past"));
	}

	/// <summary>
	/// Tournaments whose config, mode or schedule no longer loads are dropped.
	/// </summary>
	private static List<Tournament> ExtractTournaments(Hashtable data, string key) {
		List<Tournament> tournaments = new List<Tournament>();
		ArrayList list = JsonUtil.ExtractArrayList(data, key);
		if(list != null) {
			foreach(object o in list) {
				Hashtable td = o as Hashtable;
				if(td != null) {
					Tournament t = TournamentFactory.Create(td);
					if(t.Config.IsValid() && t.Mode != null && t.ScheduledEvent != null) {
						tournaments.Add(t);
					} else {
						Debug.LogWarning("Unable to load a saved tournament");
					}
				}
			}
		}
		return tournaments;
	}

	/// <summary>
	/// A tournament without a mode (an unknown mode id) is not saved, as it would not load.
	/// </summary>
	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		ArrayList current = new ArrayList();
		foreach(Tournament t in _current.Values) {
			if(t.Mode != null) {
				current.Add(t.ToJsonData());
			}
		}
		data["Current"] = current;

		ArrayList past = new ArrayList();
		foreach(Tournament t in _past) {
			if(t.Mode != null) {
				past.Add(t.ToJsonData());
			}
		}
		data["Past"] = past;
		return data;
	}

	/// <summary>
	/// The live dictionary; callers copy its values before changing it.
	/// </summary>
	public IDictionary<string, Tournament> GetCurrentTournaments() {
		return _current;
	}

	public IEnumerable<Tournament> GetPastTournaments() {
		return _past;
	}

	/// <summary>
	/// Null when no current tournament has that config id.
	/// </summary>
	public Tournament GetCurrentTournament(string tournamentId) {
		Tournament t = null;
		if(tournamentId != null) {
			_current.TryGetValue(tournamentId, out t);
		}
		return t;
	}

	/// <summary>
	/// A tournament replaces any current one of the same config id.
	/// </summary>
	public void AddCurrentTournament(Tournament t) {
		_current[t.Config.Id] = t;
	}

	/// <summary>
	/// The tournament leaves the current ones and becomes a past one, to be claimed later.
	/// </summary>
	public void RemoveCurrentTournament(string tournamentId) {
		Tournament t = GetCurrentTournament(tournamentId);
		if(t != null) {
			_current.Remove(tournamentId);
			_past.Add(t);
		}
	}

	/// <summary>
	/// The current or past tournament one of whose entries posts to that leaderboard, or null.
	/// </summary>
	public Tournament GetTournamentFromLeaderboardId(string leaderboardId) {
		List<Tournament> all = new List<Tournament>(_current.Values);
		all.AddRange(_past);
		foreach(Tournament t in all) {
			foreach(TournamentEntry entry in t.Entries) {
				if(entry.GetLeaderboardId(t) == leaderboardId) {
					return t;
				}
			}
		}
		return null;
	}
}
