using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Tab-style group: the selected button is the one made non-interactable, and clicking another
/// swaps them.
/// </summary>
public class WidgetToggleGroup : MonoBehaviour
{
    private WidgetButton _selected;
    private bool _initialized;

    private WidgetButton[] _buttons;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        if (!_initialized)
        {
            // Includes inactive children, so hidden tabs join the group too.
            _buttons = GetComponentsInChildren<WidgetButton>(true);
            foreach (var button in _buttons)
            {
                // Create a new local variable to use on lambda function, otherwise the variable will be evaluated lazy
                // causing the variable to contain the last iteration value instead of the current one
                var btnCopy = button;
                button.OnClick.AddListener(() =>
                {
                    OnClick(btnCopy);
                });

                // If the button is disabled this should be the initial selection
                if (!button.Button.interactable)
                {
                    _selected = button;
                }
            }
            _initialized = true;
        }
    }

    private void OnClick(WidgetButton button)
    {
        Toggle(button);        
    }

    public void Toggle(WidgetButton button)
    {
        // Clicking the already selected button does nothing.
        if (button != null && _selected != button)
        {
            // Turn on the last button and set its toggle icon off
            if (_selected != null)
            {
                _selected.Button.interactable = true;
                // Must run before _selected is reassigned, because RefreshSelectedToggle acts on
                // whatever _selected holds.
                RefreshSelectedToggle(false);
            }
            // Turn off this button and set its toggle icon on
            _selected = button;
            _selected.Button.interactable = false;                        
            RefreshSelectedToggle(true);
        }
    }

    private void RefreshSelectedToggle(bool on)
    {
        // If the button has any toggle component, please update its toggle state too
        var toggle = _selected.GetComponent<WidgetButtonToggle>();
        if (toggle != null)
        {
            toggle.Toggle(on);
        }
    }

    public void RefreshSelectedTab(string id)
    {        
        // Init may be called before Start, so the button list is built here on demand; the flag
        // prevents duplicate listeners.
        Init();

        foreach (var b in _buttons)
        {
            if (b.Id == id)
            {
                Toggle(b);
                // Toggle does nothing when b is already selected, so its toggle icon is switched on
                // here too.
                RefreshSelectedToggle(true);
            }
        }
    }
}
