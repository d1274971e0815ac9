/*
 * Switches between loading, content and error views. Awake resets it to loading, and OnSuccess or
 * OnError then choose the final view. Any of the three may be unassigned.
 */
using UnityEngine;

public class WidgetLoading : MonoBehaviour
{
    [SerializeField]
    private RectTransform _loading = null;

    [SerializeField]
    private RectTransform _content = null;

    [SerializeField]
    private RectTransform _error = null;

    private void Awake()
    {
        Reset();
    }

    /// <summary>
    /// Public so the widget can return to the loading state before a new request.
    /// </summary>
    public void Reset()
    {
        if (_loading != null)
        {
            _loading.gameObject.SetActive(true);
        }

        if (_content != null)
        {
            _content.gameObject.SetActive(false);
        }

        if (_error != null)
        {
            _error.gameObject.SetActive(false);
        }
    }

    public void OnSuccess()
    {
        if (_loading != null)
        {
            _loading.gameObject.SetActive(false);
        }

        if (_content != null)
        {
            _content.gameObject.SetActive(true);
        }

        if (_error != null)
        {
            _error.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The content view is left as it was, so it stays hidden after a Reset.
    /// </summary>
    public void OnError()
    {
        if (_loading != null)
        {
            _loading.gameObject.SetActive(false);
        }

        if (_error != null)
        {
            _error.gameObject.SetActive(true);
        }
    }
}
