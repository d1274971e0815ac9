using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cloud identities to choose between: a sign-in's conflicting saves, or the identities of the
/// signed-in users. Using one closes the popup, a deleted one leaves the list.
/// </summary>
public class PopupCloudIdentities : PopupContent {
	[SerializeField] private RectTransform _content;

	public static Popup Create(List<ProfileIdentity> profiles, bool conflict) {
		return Create<PopupCloudIdentities>("txt_popupCloudIdentitiesTitle").Setup(profiles, conflict);
	}

	private Popup Setup(List<ProfileIdentity> profiles, bool conflict) {
		foreach(ProfileIdentity profile in profiles) {
			Credentials credentials = profile.Identity.ValnevexCredentials;
			bool current = credentials.Rid == AutoSingleton<BackendManager>.Instance.Credentials.Rid;
			WidgetCloudIdentity identity = WidgetCloudIdentity.Create(profile, current ? new LocalizedText("txt_you") : new LocalizedText("{0}", credentials.GetUsername()), conflict);
			identity.transform.SetParent(_content, false);
			identity.OnUse.AddListener(Close);
			identity.OnDelete.AddListener(() => Destroy(identity.gameObject));
		}

		return Popup;
	}
}
