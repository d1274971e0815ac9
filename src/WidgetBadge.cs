using UnityEngine;
using TMPro;

/// <summary>
/// A notification badge showing a caption. Subclasses hook the events that change the caption;
/// they are registered from Start to OnDestroy, so the badge follows them while hidden too.
/// </summary>
public abstract class WidgetBadge : MonoBehaviour
{
    [SerializeField]
    private GameObject _badge;

    [SerializeField]
    private TextMeshProUGUI _caption;

    protected virtual void Start()
    {
        RegisterEvents();
        UpdateCaption();
    }

    protected virtual void OnDestroy()
    {
        UnregisterEvents();
    }

    protected virtual void RegisterEvents()
    {
    }

    protected virtual void UnregisterEvents()
    {
    }

    // An empty caption hides the badge.
    protected virtual string GetBadgeCaption()
    {
        return "!";
    }

    protected void UpdateCaption()
    {
        string caption = GetBadgeCaption();
        if (_caption != null)
        {
            _caption.text = caption;
        }
        Show(!string.IsNullOrEmpty(caption));
    }

    protected void Show(bool show)
    {
        if (_badge != null)
        {
            _badge.SetActive(show);
        }
        else if (_caption != null)
        {
            _caption.gameObject.SetActive(show);
        }
    }
}
