/*
 * Keeps the player's current bounty missions, a timer and a notification flag, and rebuilds them
 * from a saved hashtable and writes them back with ToJsonData. After construction the list changes
 * only through events: generated bounties are appended and a redeemed mission is removed. The
 * timer is set from outside through SetTimer, and when notifications are scheduled its remaining
 * time decides when the local reminder fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class PlayerBountiesProfile : Profile
{
	public const int MAX_BOUNTIES = 3;

	private Timer _timer;
	private List<Mission> _bounties;
	private Dictionary<string, IMissionFactory> _missionFactories;
	private WeightedList<IMissionFactory> _randomFactories;

	public PlayerBountiesProfile(Hashtable data)
		:base(data)
	{
		// The list is created before loading so the profile always has an empty list even when the
		// saved data has no "Bounties" entry.
		_bounties = new List<Mission>();

		ArrayList bounties = JsonUtil.ExtractArrayList(data, "Bounties");
		if (bounties != null)
		{
			foreach (Hashtable bd in bounties)
			{
				// Every loaded mission gets a fresh income-bounty event context; entries the
				// factory cannot build come back null and are dropped without error.
				var mission = MissionFactory.Create(bd, new EventContextIncomeBounty());
				if (mission != null)
				{
					_bounties.Add(mission);
				}
			}
		}

		_timer = Timer.FromJsonData(JsonUtil.ExtractHashtable(data, "Timer"));
		// Stays on the profile and is written back as "Notify"; OnScheduleNotifications reads it
		// as its gate.
		NotificationsEnabled = JsonUtil.ExtractBool(data, "Notify");
	}

	public bool NotificationsEnabled { get; set; }

	protected override void RegisterEvents()
	{
		GameEvents.BountiesGeneratedEvent += OnNewBounties;
		GameEvents.MissionRedeemedEvent += OnMissionRedeemed;
		SystemEvents.ScheduleNotificationsEvent += OnScheduleNotifications;
	}

	protected override void UnregisterEvents()
	{
		GameEvents.BountiesGeneratedEvent -= OnNewBounties;
		GameEvents.MissionRedeemedEvent -= OnMissionRedeemed;
		SystemEvents.ScheduleNotificationsEvent -= OnScheduleNotifications;
	}

	public override Hashtable ToJsonData()
	{
		Hashtable data = new Hashtable();

		ArrayList bl = new ArrayList();
		foreach (Mission mission in _bounties)
		{
			bl.Add(mission.ToJsonData());
		}
		data["Bounties"] = bl;

		// No "Timer" key is written while the timer is null, so the next load gets whatever the
		// timer factory returns for a missing entry.
		if (_timer != null)
		{
			data["Timer"] = _timer.ToJsonData();
		}
		data["Notify"] = NotificationsEnabled;

		return data;
	}

	private void OnNewBounties(List<Mission> bounties)
	{
		// Appends without checking MAX_BOUNTIES or duplicates, so the limit is only as strict as
		// whatever raises the event.
		bounties.ForEach(b => _bounties.Add(b));
	}

	private void OnMissionRedeemed(Mission mission, List<IReward> rewards)
	{
		_bounties.Remove(mission);
	}

	public bool IsFull()
	{
		// True only when the count equals exactly MAX_BOUNTIES, which is 3.
		return _bounties.Count == MAX_BOUNTIES;
	}

	public bool IsBounty(Mission m)
	{
		return _bounties.Contains(m);
	}

	public Timer GetTimer()
	{
		return _timer;
	}

	public void SetTimer(Timer timer)
	{
		_timer = timer;
	}

	public void Clear()
	{
		_bounties.Clear();
	}

	public IEnumerable<Mission> GetCurrentBounties()
	{
		// Returns the live list rather than a copy, so callers see later additions and removals.
		return _bounties;
	}

	public int GetCurrentBountiesCount()
	{
		return _bounties.Count;
	}

	public int GetClaimableMissionCount()
	{
		int count = 0;
		foreach(Mission m in GetCurrentBounties())
		{
			if(m.IsCompleted)
				count ++;
		}

		return count;
	}

	public int GetNewMissionCount()
	{
		int count = 0;
		foreach(Mission m in GetCurrentBounties())
		{
			if(m.IsNew)
				count++;
		}

		return count;
	}

	public bool HasCompletedBounties()
	{
		foreach(Mission m in _bounties)
		{
			if(m.IsCompleted)
				return true;
		}
		return false;
	}

	public bool HasNewBounties()
	{
		foreach(Mission m in _bounties)
		{
			if(m.IsNew)
				return true;
		}

		return false;
	}

	private void OnScheduleNotifications()
	{
		if(NotificationsEnabled && _timer != null)
		{
			// The reminder fires when the timer runs out: with 120 seconds remaining it is
			// scheduled two minutes after the current local time.
			var notification = new GameNotification{
				Date = DateTime.Now.AddSeconds(_timer.GetRemainingTime()),
				Title = new LocalizedText("txt_bountiesNotificationTitle"),
				Message = new LocalizedText("txt_bountiesNotificationDesc"),
				Target = LocationNotificationTarget.bounty
			};

			NotificationManager.Instance.ScheduleLocalNotification(notification);
		}
	}
}
