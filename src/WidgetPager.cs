/*
 * Lays pages side by side, each one pager-width right of the last, and moves the content panel
 * left so the current page sits in view. SetCurrentPage either jumps there at once or sets a flag
 * that Update uses to ease the panel towards the target, and raises PageChangedEvent only when the
 * index changes. Page width is read from the pager's own rect, so it must be laid out before pages
 * are added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Horizontal pages side by side in a content panel that slides to show the current one.
/// </summary>
public class WidgetPager : MonoBehaviour
{
    private const float SLIDE_SPEED = 10f;

    [SerializeField]
    private RectTransform _content;

    private List<WidgetPagerEntry> _pages = new List<WidgetPagerEntry>();
    private UnityEvent<int> _pageChangedEvent = new UnityEvent<int>();
    private int _currentPage;
    private bool _sliding;

    public UnityEvent<int> PageChangedEvent
    {
        get { return _pageChangedEvent; }
    }

    private RectTransform Content
    {
        // Without an assigned content panel the pager moves itself.
        get { return _content != null ? _content : (RectTransform)transform; }
    }

    private float PageWidth
    {
        get { return ((RectTransform)transform).rect.width; }
    }

    public void Add(WidgetPagerEntry entry)
    {
        RectTransform page = (RectTransform)entry.transform;
        page.SetParent(Content, false);
        // With a 400-wide pager the third page added lands at x = 800.
        page.anchoredPosition = new Vector2(_pages.Count * PageWidth, 0f);
        _pages.Add(entry);
    }

    public void SetCurrentPage(int index, bool animate)
    {
        if (index < 0 || index >= _pages.Count)
        {
            Debug.LogWarning("No page " + index + " in pager " + name);
            return;
        }

        // Selecting the page already shown repositions the panel but raises no event.
        bool changed = index != _currentPage;
        _currentPage = index;
        _sliding = animate;
        if (!animate)
        {
            Content.anchoredPosition = new Vector2(GetTargetX(), Content.anchoredPosition.y);
        }

        if (changed)
        {
            PageChangedEvent.Invoke(index);
        }
    }

    private float GetTargetX()
    {
        // Page 2 at width 400 puts the panel at x = -800, bringing that page to the pager's
        // origin.
        return -_currentPage * PageWidth;
    }

    private void Update()
    {
        if (_sliding)
        {
            Vector2 position = Content.anchoredPosition;
            // Unscaled time keeps the slide independent of Time.timeScale; each frame covers a
            // share of the remaining gap, about a sixth of it at 60 fps.
            position.x = Mathf.Lerp(position.x, GetTargetX(), Mathf.Clamp01(Time.unscaledDeltaTime * SLIDE_SPEED));
            // The lerp never quite reaches the target, so within 1 unit it snaps there and stops
            // sliding.
            if (Mathf.Abs(position.x - GetTargetX()) < 1f)
            {
                position.x = GetTargetX();
                _sliding = false;
            }
            Content.anchoredPosition = position;
        }
    }
}
