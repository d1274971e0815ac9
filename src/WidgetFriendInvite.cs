/*
 * Shows one unfilled invite-ladder slot: its position, the reward it grants and, optionally, a
 * button that opens the add-friend popup. Create instantiates the prefab and calls Setup, which
 * fills each wired component from the entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WidgetFriendInvite : MonoBehaviour
{
    #region Components
    [SerializeField]
    private TextMeshProUGUI _index;
    [SerializeField]
    private RectTransform _rewardSpace;
    [SerializeField]
    private WidgetButton _inviteButton;
    #endregion

    #region Members
    private IReward _reward;
    private InviteLadderEntry _invite;
    #endregion

    #region API

    public static WidgetFriendInvite Create(InviteLadderEntry invite, bool showInviteButton)
    {
        return (Instantiate(Resources.Load(typeof(WidgetFriendInvite).ToString())) as GameObject).GetComponent<WidgetFriendInvite>().Setup(invite, showInviteButton);
    }

    public WidgetFriendInvite Setup(InviteLadderEntry invite, bool showInviteButton)
    {
        _invite = invite;

        // The slot number gets a trailing dot, so an InviteCount of 3 displays as "3.".
        if(_index != null)
            _index.text = invite.InviteCount.ToString() + ".";

        if(_rewardSpace != null)
        {
            // GetReward builds the reward from the entry's id and caches it; the reward view is
            // built only when there is a space to hold it.
            GetReward();

            GameObject extended = _reward.GetExtendedView();
            extended.transform.SetParent(_rewardSpace.transform, false);

        }

        if(_inviteButton != null)
        {
            // WidgetFriends passes true only for the first invite row it creates.
            _inviteButton.gameObject.SetActive(showInviteButton);
        }

        return this;
    }

    public void AddFriend()
    {
        AutoSingleton<PopupManager>.Instance.Push(PopupAddFriend.Create());
    }

    private IReward GetReward()
    {
        if(_reward == null)
        {
            _reward = RewardFactory.Create(_invite.RewardId);
        }

        return _reward;
    }
    #endregion
}
