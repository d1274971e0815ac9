using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a friend code and sends the friend request; the result comes back through the
/// BackendEvents friend-add events.
/// </summary>
public class PopupAddFriend : PopupContent
{
    [SerializeField]
    private InputField _code;

    [SerializeField]
    private WidgetButton _addButton;

    public static Popup Create()
    {
        return Create<PopupAddFriend>("txt_popupAddFriendTitle").Setup();
    }

    private Popup Setup()
    {
        if (_addButton != null)
        {
            _addButton.OnClick.AddListener(AddFriend);
        }

        return Popup;
    }

    public void AddFriend()
    {
        AddFriend(_code != null ? _code.text : null);
    }

    // The code as typed; an empty code keeps the popup open.
    public void AddFriend(string typed)
    {
        string code = typed != null ? typed.Trim() : string.Empty;
        if (code.Length > 0)
        {
            AutoSingleton<SocialManager>.Instance.Friends.AddFriend(code);
            Close();
        }
    }
}
