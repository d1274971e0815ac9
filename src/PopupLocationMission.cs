/*
 * Shows a completed location mission or bounty that the player must claim. Create picks the bounty
 * or mission title. Setup makes the popup non-dismissable and adds a mission widget, and the
 * Animator's Completed trigger fires on opening. The default action claims the mission and closes
 * the popup, which also closes when a redeemed event arrives for the same mission.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class PopupLocationMission : PopupContent {
	[SerializeField] private RectTransform _missionContainer;

	private Animator _animator;

	private Mission _mission;

	public static Popup Create(Mission mission) {
		return Create<PopupLocationMission>(
            Player.Current.Bounties.IsBounty(mission) 
            ? "txt_popupLocationBountyTitle".Localize() 
            : "txt_popupLocationMissionTitle".Localize()
        ).Setup(mission);
	}

	#region Event handling
	protected override void Awake() {
		// Cached in Awake so that OnOpened can use it. RequireComponent ensures an Animator is
		// present.
		_animator = GetComponent<Animator>();
		base.Awake();
	}

	protected override void OnEnable() {
		// add listeners
		GameEvents.MissionRedeemedEvent += OnMissionRedeemed;

		// call base method
		base.OnEnable();
	}

	protected override void OnDisable() {
		// remove listeners
		GameEvents.MissionRedeemedEvent -= OnMissionRedeemed;

		// call base method
		base.OnDisable();
	}

	public override void OnOpened() {
		if(_mission != null) {
			_animator.SetTrigger("Completed");
		}

		base.OnOpened();
	}
	#endregion

	protected Popup Setup(Mission mission) {
		// no dismissing this popup
		this.Popup.IsDismissable = false;

		// remember
		_mission = mission;

		// mission widget
		if(_missionContainer != null) {
			WidgetMission widget = WidgetMission.Create(mission);
			widget.transform.SetParent(_missionContainer, false);
		}

		return this.Popup;
	}

	#region event_handling

	private void OnMissionRedeemed(Mission mission, List<IReward> rewards) {
		// Only the mission this popup was set up with closes it.
		if(mission == _mission) {
			Close();
		}
	}

	#endregion

	public override void ExecuteDefaultAction() {
		if(_mission != null) {
			_mission.Claim();
		}

		// Close runs even when no mission was stored.
		Close();
	}
}
