using UnityEngine;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// The frame of a popup: a title, the content, and a close button that dismisses it unless it is
/// not dismissable. PopupManager stacks popups and shows one at a time.
/// </summary>
public class Popup : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _title;

    [SerializeField]
    private RectTransform _content;

    [SerializeField]
    private WidgetButton _closeButton;

    private bool _notDismissable;
    private bool _closed;
    private UnityEvent _onDismiss = new UnityEvent();

    public PopupContent Content { get; private set; }

    public bool IsDismissable
    {
        get { return !_notDismissable; }
        set
        {
            _notDismissable = !value;
            if (_closeButton != null)
            {
                _closeButton.gameObject.SetActive(value);
            }
        }
    }

    // Raised when the popup goes away, whether dismissed or closed.
    public UnityEvent OnDismiss
    {
        get { return _onDismiss; }
    }

    private void Awake()
    {
        if (_closeButton != null)
        {
            _closeButton.OnClick.AddListener(Dismiss);
        }
    }

    // A text id is localized, any other text is shown as it is.
    public void SetTitle(string title)
    {
        if (_title != null)
        {
            _title.text = title.Localize();
        }
    }

    public void SetContent(PopupContent content)
    {
        Content = content;
        content.transform.SetParent(_content != null ? _content : transform, false);
    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent, false);
    }

    public void OnOpened()
    {
        if (Content != null)
        {
            Content.OnOpened();
        }
    }

    /// <summary>
    /// What the player's close does: nothing for a popup that is not dismissable.
    /// </summary>
    public void Dismiss()
    {
        if (IsDismissable)
        {
            if (Content != null)
            {
                Content.Close();
            }
            else
            {
                Close();
            }
        }
    }

    public virtual void Close()
    {
        if (!_closed)
        {
            _closed = true;
            OnDismiss.Invoke();
            AutoSingleton<PopupManager>.Instance.Remove(this);
        }
    }
}
