using System;
using UnityEngine;

/// <summary>
/// A message with one or two buttons; a button runs its action, then the popup closes.
/// </summary>
public class PopupMessage : PopupContent
{
    [SerializeField]
    private WidgetLocalizedText _message;

    [SerializeField]
    private WidgetButton _button1;

    [SerializeField]
    private WidgetLocalizedText _button1Text;

    [SerializeField]
    private WidgetButton _button2;

    [SerializeField]
    private WidgetLocalizedText _button2Text;

    // A single OK button.
    public static Popup Create(string titleId, LocalizedText message)
    {
        return Create(titleId, message, "txt_ok", null, null, null);
    }

    public static Popup Create(string titleId, LocalizedText message, string button1TextId, Action button1Action, string button2TextId, Action button2Action)
    {
        return Create<PopupMessage>(titleId).Setup(message, button1TextId, button1Action, button2TextId, button2Action);
    }

    private Popup Setup(LocalizedText message, string button1TextId, Action button1Action, string button2TextId, Action button2Action)
    {
        if (_message != null)
        {
            _message.SetText(message);
        }

        SetupButton(_button1, _button1Text, button1TextId, button1Action);
        SetupButton(_button2, _button2Text, button2TextId, button2Action);

        return Popup;
    }

    // A button without a text id is hidden.
    private void SetupButton(WidgetButton button, WidgetLocalizedText label, string textId, Action action)
    {
        if (button != null)
        {
            button.gameObject.SetActive(textId != null);
            button.OnClick.AddListener(() => OnButtonClicked(action));
        }

        if (label != null)
        {
            label.gameObject.SetActive(textId != null);
            label.SetTextId(textId);
        }
    }

    private void OnButtonClicked(Action action)
    {
        if (action != null)
        {
            action();
        }

        // An action may have closed it already; closing twice does nothing.
        Close();
    }
}
