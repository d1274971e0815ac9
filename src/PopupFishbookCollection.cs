/*
 * Shows one museum collection in a popup and closes it once nothing more in the collection can be
 * claimed. Setup stores the collection that OnRedeemed checks. The handler is subscribed only
 * while the popup is enabled, and it reacts to every fishbook reward redemption, not only to
 * redemptions from this collection.
 */
using UnityEngine;
using System.Collections.Generic;


	public class PopupFishbookCollection : PopupContent {
		[SerializeField] WidgetMuseumCollection _widgetCollection;
		private MuseumCollection _collection;
		
		public static Popup Create(MuseumCollection collection) {
				return Create<PopupFishbookCollection>("txt_popupFishbookCollection").Setup(collection).Popup;
		}
		
		private PopupContent Setup(MuseumCollection collection) {
			_collection = collection;
			if (_widgetCollection) _widgetCollection.Setup(collection);
			
			return this;
		}
		
		#region event_handling
		protected override void OnEnable() {
			GameEvents.FishBookEntryRewardRedeemedEvent += OnRedeemed;
			base.OnEnable();
		}
		
		protected override void OnDisable() {
			GameEvents.FishBookEntryRewardRedeemedEvent -= OnRedeemed;
			base.OnDisable();
		}
		
		#endregion

		private void OnRedeemed(FishBookConfig fbc, Rating rating, List<IReward> rewards)
		{
			if (!_collection.CanClaimNextReward())
			{
				Close();
			}
		}

	}
