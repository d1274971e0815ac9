/*
 * Mirrors an input field's text into a TextMeshPro label and keeps the field's own text and caret
 * in step. Start hides the placeholder text by making it fully transparent and hooks both the
 * value-changed and end-edit events of the field to one UpdateText path. OnDestroy removes every
 * listener on those two events, including ones added elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WidgetInputField : MonoBehaviour
{
    [SerializeField]
    private InputField _input = null;

    [SerializeField]
    private Text _defaultTxt = null;

    [SerializeField]
    private TextMeshProUGUI _txt = null;


    private void Start()
    {
        // set default text transparent
        if (_defaultTxt != null)
        {
            // All four channels are zero, so alpha 0 leaves the placeholder laid out but
            // invisible.
            _defaultTxt.color = new Color(0,0,0,0);
        }

        if (_input != null)
        {
            _input.onValueChange.AddListener(OnChangeValue);
            _input.onEndEdit.AddListener(OnEndEdit);
        }
    }

    private void OnDestroy()
    {
        if (_input != null)
        {
            _input.onValueChange.RemoveAllListeners();
            _input.onEndEdit.RemoveAllListeners();
        }
    }

    private void OnChangeValue(string value)
    {
        UpdateText(value);
    }

    private void OnEndEdit(string value)
    {
        UpdateText(value);
    }

    /// <summary>
    /// Writes the value back into the field and puts the caret at its end, e.g. "abc" puts the
    /// caret at 3, then copies the value to the label.
    /// </summary>
    private void UpdateText(string value)
    {
        if (_input != null)
        {
            _input.text = value;
            _input.caretPosition = value.Length;
        }

        if (_txt != null)
        {
            _txt.text = value;
        }
    }
}
