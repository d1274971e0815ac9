using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one popup at a time, each on its own MenuCanvas above the menus. An immediate popup
/// goes over the shown one, which comes back when it closes; the others wait in priority order
/// (next, normal, then last) until no popup is shown.
/// </summary>
public class PopupManager : AutoSingleton<PopupManager>
{
    // Menus use the sorting orders below this one.
    private const int SORTING_ORDER = 100;

    private List<Popup> _stack = new List<Popup>();
    private List<MenuCanvas> _canvases = new List<MenuCanvas>();
    private List<Popup> _queue = new List<Popup>();
    private List<PopupPriority> _queuePriorities = new List<PopupPriority>();

    private Popup Top
    {
        get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
    }

    public void Push(Popup popup, PopupPriority priority = PopupPriority.normal)
    {
        if (popup == null)
        {
            Debug.LogWarning("Cannot push a null popup");
            return;
        }

        if (priority == PopupPriority.immediate || _stack.Count == 0)
        {
            Show(popup);
        }
        else
        {
            // Behind every waiting popup of the same or a more urgent priority.
            int index = _queuePriorities.FindLastIndex(p => p <= priority) + 1;
            _queue.Insert(index, popup);
            _queuePriorities.Insert(index, priority);
            popup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Dismisses the shown popup, unless it is not dismissable.
    /// </summary>
    public void Pop()
    {
        if (Top != null)
        {
            Top.Dismiss();
        }
    }

    /// <summary>
    /// A scene change: closes the waiting popups, then the shown ones.
    /// </summary>
    public void Clear()
    {
        foreach (Popup popup in _queue.ToArray())
        {
            popup.Close();
        }
        for (int i = _stack.Count - 1; i >= 0; i--)
        {
            _stack[i].Close();
        }
    }

    // The sorting order of the shown popup's canvas.
    public int GetDepth()
    {
        return SORTING_ORDER + _stack.Count - 1;
    }

    public bool HasPopupStacked<T>() where T : PopupContent
    {
        return _stack.Exists(p => p != null && p.Content is T);
    }

    /// <summary>
    /// Takes a closing popup away, then shows the one below it or the next waiting one.
    /// </summary>
    public void Remove(Popup popup)
    {
        int index = _stack.IndexOf(popup);
        if (index >= 0)
        {
            if (_canvases[index] != null)
            {
                Destroy(_canvases[index].gameObject);
            }
            _stack.RemoveAt(index);
            _canvases.RemoveAt(index);
        }
        else
        {
            index = _queue.IndexOf(popup);
            if (index >= 0)
            {
                _queue.RemoveAt(index);
                _queuePriorities.RemoveAt(index);
            }
        }

        if (popup != null)
        {
            Destroy(popup.gameObject);
        }

        if (Top != null)
        {
            Top.gameObject.SetActive(true);
        }
        else if (_queue.Count > 0)
        {
            Popup next = _queue[0];
            _queue.RemoveAt(0);
            _queuePriorities.RemoveAt(0);
            Show(next);
        }
    }

    private void Show(Popup popup)
    {
        if (Top != null)
        {
            Top.gameObject.SetActive(false);
        }

        MenuCanvas canvas = MenuCanvas.Create(SORTING_ORDER + _stack.Count);
        canvas.SetAsParent(popup);
        _stack.Add(popup);
        _canvases.Add(canvas);

        popup.gameObject.SetActive(true);
        popup.OnOpened();
    }
}
