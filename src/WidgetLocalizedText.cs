using UnityEngine;
using TMPro;

/// <summary>
/// A TextMesh Pro label that shows a LocalizedText.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class WidgetLocalizedText : MonoBehaviour
{
    [SerializeField] private string _textId;

    private TextMeshProUGUI _label;

    // A label whose prefab names a text id shows it from the start.
    void Awake()
    {
        if (!string.IsNullOrEmpty(_textId))
        {
            SetTextId(_textId);
        }
    }

    public TextMeshProUGUI Label
    {
        get
        {
            if (_label == null)
            {
                _label = GetComponent<TextMeshProUGUI>();
            }
            return _label;
        }
    }

    // A null text shows nothing.
    public void SetText(LocalizedText text)
    {
        Label.text = text != null ? text.ToString() : string.Empty;
    }

    public void SetTextId(string id, params object[] args)
    {
        SetText(new LocalizedText(id, args));
    }
}
