/*
 * Displays one in-game notification with icon, title and message, animated in and out through an
 * Animator. Create instantiates the prefab and runs Setup, which caches the Animator, creates
 * OnHiddenEvent and fills the content. Show and Hide set animator triggers, and LateUpdate watches
 * for the Hidden state to raise OnHiddenEvent once. Execute hides the notification and forwards
 * its target and data to SystemEvents.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WidgetGameNotification : MonoBehaviour
{
    #region Components
    [SerializeField]
    private RectTransform _image;
    [SerializeField]
    private WidgetLocalizedText _message;
    [SerializeField]
    private WidgetLocalizedText _title;
    #endregion

    #region Members
    private GameNotification _gn;
    private Animator _animator;
    /// <summary>
    /// Set once OnHiddenEvent has fired, so LateUpdate stops checking and the event is not raised
    /// again.
    /// </summary>
    private bool _hidden = false;
    #endregion

    #region Properties
    public UnityEvent OnHiddenEvent { get; private set; }
    #endregion

    #region API

    public static WidgetGameNotification Create(GameNotification gn)
    {
        return (Instantiate(Resources.Load(typeof(WidgetGameNotification).ToString())) as GameObject).GetComponent<WidgetGameNotification>().Setup(gn);
    }

    private WidgetGameNotification Setup(GameNotification gn)
    {
        _gn = gn;
        _animator = GetComponent<Animator>();
        OnHiddenEvent = new UnityEvent();

        #region Assign Values
        SetupContent(gn);

        #endregion

        return this;
    }

    public void SetupContent(GameNotification gn)
    {
        if (_image != null)
        {
            GameObject iconGO = gn.CreateIcon();

            if (iconGO != null)
            {
                RectTransform iconRect = iconGO.GetComponent<RectTransform>();
                if (iconRect != null)
                {
                    // Stretches the icon to fill _image exactly: the anchors span 0 to 1 and both
                    // offsets are zero.
                    iconRect.anchorMin = Vector2.zero;
                    iconRect.anchorMax = Vector2.one;
                    iconRect.offsetMin = Vector2.zero;
                    iconRect.offsetMax = Vector2.zero;
                }

                // Passing false keeps the icon's local layout relative to its new parent, so the
                // stretch holds.
                iconGO.transform.SetParent(_image.transform, false);
            }
        }

        if (_message != null)
        {
            _message.SetText(gn.Message);
        }

        if (_title != null)
        {
            // A null or empty title hides the title object instead of showing blank text.
            if (gn.Title != null && gn.Title.IsEmpty() == false)
            {
                _title.gameObject.SetActive(true);
                _title.SetText(gn.Title);
            }
            else
            {
                _title.gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Show");
        }
    }

    public void Hide()
    {
        if (_animator != null)
        {
            _animator.SetTrigger("Hide");
        }
    }

    private void OnHidden()
    {
        OnHiddenEvent.Invoke();
        _hidden = true;
    }

    private void LateUpdate()
    {
        if (!_hidden && _animator != null)
        {
            // Only the base layer is polled; OnHidden fires on the first frame whose current state
            // is named Hidden.
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("Hidden"))
            {
                OnHidden();
            }
        }
    }
    #endregion

    #region UI Handlers

    public void Execute()
    {
        Hide();
        // The Hide trigger is set first, and then the notification's target and data are raised
        // for whatever handles them.
        SystemEvents.OnNotificationTriggered(_gn.Target, _gn.Data);
    }
    #endregion
}
