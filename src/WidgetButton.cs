using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's button: an id (a tab id for WidgetToggleGroup) and a click event raised by the Unity
/// button on the same object.
/// </summary>
[RequireComponent(typeof(Button))]
public class WidgetButton : MonoBehaviour
{
    [SerializeField]
    private string _id;

    private Button _button;
    private UnityEvent _onClick = new UnityEvent();

    public string Id
    {
        get { return _id; }
    }

    public Button Button
    {
        get
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    public UnityEvent OnClick
    {
        get { return _onClick; }
    }

    private void Awake()
    {
        Button.onClick.AddListener(OnButtonClicked);
    }

    private void OnButtonClicked()
    {
        OnClick.Invoke();
    }
}
