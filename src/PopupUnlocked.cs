using UnityEngine;

/// <summary>
/// A popup telling that something was unlocked, with a title id and a description from the
/// subclass.
/// </summary>
public abstract class PopupUnlocked : Popup
{
    [SerializeField]
    private WidgetLocalizedText _description;

    protected Popup Setup()
    {
        SetTitle(GetTitle());

        if (_description != null)
        {
            _description.SetText(GetDescription());
        }

        return this;
    }

    protected abstract string GetTitle();

    protected abstract LocalizedText GetDescription();
}
