using UnityEngine;

/// <summary>
/// A button with an on and an off icon.
/// </summary>
public class WidgetButtonToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject _on;

    [SerializeField]
    private GameObject _off;

    public void Setup(bool on)
    {
        Toggle(on);
    }

    public void Toggle(bool on)
    {
        if (_on != null)
        {
            _on.SetActive(on);
        }
        if (_off != null)
        {
            _off.SetActive(!on);
        }
    }
}
