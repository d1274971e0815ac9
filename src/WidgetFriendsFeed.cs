/*
 * Shows the player's friends news feed as a scrolling list of news rows, with an empty-state panel
 * when there is none. It builds once in Start and rebuilds every row whenever any news is added.
 * It marks the friends feed as read each time it is enabled, and its news subscription lasts from
 * Awake to OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WidgetFriendsFeed : MonoBehaviour
{
    #region Components
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private RectTransform _empty;
    #endregion

    #region Members
    private List<WidgetNews> _widgets;
    #endregion

    #region Mono
    void Start()
    {
        Refresh(Player.Current.NewsFeed.GetNews(NewsFeedType.friends));
    }

    void Awake()
    {
        GameEvents.NewsAddedEvent += OnNewsAdded;
    }

    void OnEnable()
    {
        // Runs on every enable, so reopening the panel marks friends news as read again.
        Player.Current.NewsFeed.ReadNews(NewsFeedType.friends); 
    }

    void OnDestroy()
    {
        GameEvents.NewsAddedEvent -= OnNewsAdded;
    }
    #endregion

    #region Implementation
    private void OnNewsAdded(INews news)
    {
        // Any added news rebuilds the friends list, whichever feed it belongs to.
        Refresh(Player.Current.NewsFeed.GetNews(NewsFeedType.friends));
    }

    private void Refresh(List<INews> news)
    {
        // Created lazily, so Refresh works whichever entry point reaches it first.
        if (_widgets == null)
            _widgets = new List<WidgetNews>();

        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        if (_scrollRect != null)
        {
            foreach (INews entry in news)
            {
                WidgetNews widget = WidgetNews.Create(entry);
                widget.transform.SetParent(_scrollRect.content, false);
                _widgets.Add(widget);
            }
        }

        // The empty panel shows only for a zero-length list, even when there is no scroll view to
        // fill.
        if (_empty != null)
            _empty.gameObject.SetActive(news.Count == 0);

        if (_scrollRect != null)
            _scrollRect.verticalNormalizedPosition = 1f; //Snap Top
    }
    #endregion

    #region UI Handlers
    #endregion
}
