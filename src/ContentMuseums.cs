/*
 * Museums menu listing one entry per museum, with a collect-all button, a loot progress bar and a
 * timer. Setup builds the entries and refreshes the view. After that, the view refreshes when a
 * collection event arrives and when Update sees the current loot amount change.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentMuseums : ContentMenu
{
	[SerializeField]
	private RectTransform _content;
	[SerializeField]
	private WidgetButton _btn;
	[SerializeField]
	private WidgetProgressBar _progress;
	[SerializeField]
	private WidgetTimer _timerLabel;

	/// <summary>
	/// Starts at -1 so that the first Update with any other amount triggers a refresh; it is only
	/// read while a progress bar is assigned.
	/// </summary>
	private int _lastAmount = -1;
	
	public static ContentMuseums Create ()
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentMuseums).ToString ())) as GameObject;
	
		return instance.GetComponent<ContentMuseums> ().Setup ();
	}

	private ContentMuseums Setup ()
	{
		CreateEntries ();
		Refresh ();

		return this;
	}

	private void OnEnable ()
	{
		GameEvents.MuseumCollectedEvent += OnMuseumCollected;
	}
	
	private void OnDisable ()
	{
		GameEvents.MuseumCollectedEvent -= OnMuseumCollected;
	}
	
	private void CreateEntries ()
	{
		if (_content != null) {
			foreach (MuseumProfile profile in Player.Current.Museums.GetMuseums()) {
				WidgetMuseumEntry entry = WidgetMuseumEntry.Create (profile);
				entry.transform.SetParent (_content, false);
			}
		}
	}

	public void CollectAll ()
	{
		Player.Current.Museums.CollectAll ();
	}

	private void OnMuseumCollected(System.Collections.Generic.Dictionary<MuseumProfile, Inventory> collected)
	{
		Refresh();
	}

	/// <summary>
	/// Returns the longest remaining time across all museums, or 0 when there are none; remaining
	/// times of 30, 120 and 45 give 120.
	/// </summary>
	private float GetGlobalTime()
	{
		float time = 0f;
		foreach (MuseumProfile profile in Player.Current.Museums.GetMuseums()) {
			
			float remainingTime = profile.GetRemainingTime();
			if(remainingTime > time) {
				time = remainingTime;	
			}
		}
		return time;
	}
	private void Refresh() {
		Inventory loot = Player.Current.Museums.GetCurrentLoot ();
		Inventory total = Player.Current.Museums.GetCurrentMaxLoot ();

		if (_btn != null) {
			// Collect-all can only be clicked while there is loot. The progress text reads like
			// "5/20" after the loot sprite, and the timer is hidden when the maximum loot is 0.
			_btn.Button.interactable = loot.Amount > 0;
		}
		
		if (_progress != null) {
			_progress.Fill = Player.Current.Museums.GetCurrentProgress();
			_progress.Text = string.Format("{0}{1}/{2}", InlineSpriteHelper.GetTMProSprite(loot.LootId), loot.Amount, total.Amount);
		}

		if (_timerLabel != null) {
			_timerLabel.Setup(GetGlobalTime, TimeFormatStyle.Builder, 1, LocalizedText.Empty, new LocalizedText("txt_museumValueReady"));
			_timerLabel.gameObject.SetActive (total.Amount > 0);
		}
	}

	private void Update()
	{
		Inventory loot = Player.Current.Museums.GetCurrentLoot ();

		if (_progress != null) {
			if(_lastAmount != loot.Amount)
			{
				_lastAmount = loot.Amount;
				
				Refresh ();
			}
		}
	}
}
