using UnityEngine;

/// <summary>
/// The content of a popup, hosted in the generic Popup frame that shows its title.
/// </summary>
public abstract class PopupContent : MonoBehaviour
{
    [SerializeField]
    protected WidgetButton[] _buttons = new WidgetButton[0];

    public Popup Popup { get; private set; }

    /// <summary>
    /// Instantiates the Popup frame and the content prefab named after T. The title is a text id
    /// or a text shown as it is.
    /// </summary>
    protected static T Create<T>(string title) where T : PopupContent
    {
        GameObject frame = Instantiate(Resources.Load(typeof(Popup).ToString())) as GameObject;
        GameObject go = Instantiate(Resources.Load(typeof(T).ToString())) as GameObject;
        T content = go.GetComponent<T>();

        Popup popup = frame.GetComponent<Popup>();
        content.Popup = popup;
        popup.SetTitle(title);
        popup.SetContent(content);
        return content;
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void OnOpened()
    {
    }

    public virtual void Close()
    {
        if (Popup != null)
        {
            Popup.Close();
        }
    }

    public virtual void ExecuteDefaultAction()
    {
        Close();
    }
}
