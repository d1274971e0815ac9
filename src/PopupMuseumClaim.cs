/*
 * Shows the coins waiting in the player's museums; the claim button collects them all and closes
 * the popup. Create makes the popup with its title key, and Setup fills the loot widget and binds
 * Claim, skipping any widget that is missing.
 */
using UnityEngine;

/// <summary>
/// Offers to collect the coins the museums have made.
/// </summary>
public class PopupMuseumClaim : PopupContent
{
    [SerializeField]
    private WidgetLoot _loot;

    [SerializeField]
    private WidgetButton _claimButton;

    public static Popup Create()
    {
        return Create<PopupMuseumClaim>("txt_popupMuseumClaimTitle").Setup();
    }

    private Popup Setup()
    {
        if (_loot != null)
        {
            _loot.Setup(Player.Current.Museums.GetCurrentLoot());
        }

        if (_claimButton != null)
        {
            _claimButton.OnClick.AddListener(Claim);
        }

        return Popup;
    }

    public void Claim()
    {
        Player.Current.Museums.CollectAll();
        Close();
    }
}
