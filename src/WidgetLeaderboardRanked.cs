/*
 * Shows a ranked leaderboard that can hold the top rows and the rows around the local player,
 * marking jumps in rank with a spacer. Setup and OnEnable both rebuild from the social manager's
 * cached board, and update or failure events for the same id rebuild or empty it. Each row is made
 * by the virtual CreateWidget, which subclasses override to choose the row type. The entry class
 * shows the entry's own Position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class WidgetLeaderboardRanked : WidgetLeaderboard
{
    /// <summary>
    /// A spacer placed between rows whose real positions are not consecutive, or at the end when
    /// more entries exist below.
    /// </summary>
    [SerializeField]
    private RectTransform _space = null;


    private bool _biggerIsBetter;


    /// <summary>
    /// "new" hides the friends list's Create with the same signature, so each class loads its own
    /// prefab.
    /// </summary>
    public static new WidgetLeaderboard Create(string leaderboardId, bool biggerIsBetter)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardRanked).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardRanked>().Setup(leaderboardId, biggerIsBetter);
    }

    protected override void OnAwake()
    {
        SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
        SystemEvents.LeaderboardRankedUpdateFailedEvent += OnLeaderboardUpdateFailed;

        base.OnAwake(); 
    }

    private void OnDestroy()
    {
        SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
        SystemEvents.LeaderboardRankedUpdateFailedEvent -= OnLeaderboardUpdateFailed;
    }

    /// <summary>
    /// When the prefab is instantiated, OnEnable runs before Setup, while the id is still empty, so
    /// nothing is built until Setup.
    /// </summary>
    private void OnEnable()
    {        
        RefreshLeaderboard();
    }

    public override WidgetLeaderboard Setup(string leaderboardId, bool biggerIsBetter)
    {
        _leaderboardId = leaderboardId;
        _biggerIsBetter = biggerIsBetter;

        RefreshLeaderboard();

        return this;
    }


    /// <summary>
    /// The total count is passed in for subclasses whose rows depend on it; this version ignores
    /// it.
    /// </summary>
    protected virtual WidgetLeaderboardEntry CreateWidget(LeaderboardRankedEntry entry, long nbEntries)
    {
        return WidgetLeaderboardRankedEntry.Create(entry, _leaderboardId);
    }

    private void RefreshLeaderboard()
    {
        if (!string.IsNullOrEmpty(_leaderboardId))
        {            
            LeaderboardRanked leaderboard = SocialManager.Instance.Leaderboards.GetRankedLeaderboard(_leaderboardId, _biggerIsBetter);            
            Refresh(leaderboard);            
        }
    }

    private void Refresh(LeaderboardRanked leaderboard)
    {
        if (leaderboard != null)
        {
            Clear();

            if (_space != null)
            {
                // Hidden first, so it reappears only if this rebuild finds a gap.
                _space.gameObject.SetActive(false);
            }

            if (_scrollRect != null && _scrollRect.content != null)
            {
                // distinguish top players from me and my rank with a small space;

                WidgetLeaderboardEntry me = null;
                // -1 means no row yet, so the first row never counts as a gap.
                int position = -1;

                foreach (LeaderboardRankedEntry entry in leaderboard.Entries)
                {
                    // handle small space
                    if (_space != null && position != -1 && position + 1 < entry.RealPosition)
                    {
                        // Moved to the end before the next row is parented, so it sits between the
                        // rows. For example, rows 1 to 10 followed by 57 put the spacer after row
                        // 10.
                        _space.gameObject.SetActive(true);
                        _space.SetAsLastSibling();
                    }
                    position = entry.RealPosition;

                    // The count passed is the board's total, not the number of rows received.
                    WidgetLeaderboardEntry widget = CreateWidget(entry, leaderboard.NbTotalEntries);
                    widget.transform.SetParent(_scrollRect.content, false);

                    if (entry.ValnevexId == BackendManager.Instance.Credentials.Rid)
                    {
                        me = widget;
                    }                    

                    AddWidget(widget);
                }

                RefreshEmpty(leaderboard.Entries.Count);

                if (me != null)
                {                    
                    CenterToWidget(me.GetComponent<RectTransform>());
                }

                // add space at bottom if needed
                if (_space != null)
                {
                    // If no gap was shown and the last real position is below the total, e.g. last
                    // 10 of 250, the spacer is added at the end.
                    if (!_space.gameObject.activeSelf &&
                        leaderboard.NbTotalEntries > 0 &&
                        position < leaderboard.NbTotalEntries)
                    {
                        _space.gameObject.SetActive(true);
                        _space.SetAsLastSibling();
                    }
                }

            }
        }
    }

    private void OnLeaderboardUpdated(LeaderboardRanked leaderboard)
    {
        if (leaderboard.LeaderboardId == _leaderboardId)
        {
            Refresh(leaderboard);
        }
    }

    private void OnLeaderboardUpdateFailed(string leaderboardId)
    {
        if (_leaderboardId == leaderboardId)
        {
            // On failure the list is emptied and shows its empty view.
            Clear();
            // Shows the empty view even though the count is not read from a board.
            RefreshEmpty(0);
            if (_space != null)
            {
                _space.gameObject.SetActive(false);
            }
        }
    }
}

/// <summary>
/// Row for a ranked board. It keeps its own ranked entry, because the base class's entry field is
/// private.
/// </summary>
public class WidgetLeaderboardRankedEntry : WidgetLeaderboardFriendsEntry
{
    private LeaderboardRankedEntry _entry;

    public static WidgetLeaderboardRankedEntry Create(LeaderboardRankedEntry entry, string leaderboardId)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardRankedEntry).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardRankedEntry>().Setup(entry, leaderboardId);
    }

    public WidgetLeaderboardRankedEntry Setup(LeaderboardRankedEntry entry, string leaderboardId)
    {
        _entry = entry;
        _leaderboardId = leaderboardId;

        if (entry != null)
        {            
            // Passes the entry's Position rather than RealPosition to the base Refresh.
            Refresh(entry.ValnevexId, entry.GetDisplayName(), entry.Score, entry.Position);
        }

        return this;
    }

    protected override string GetDisplayName()
    {
        return _entry.GetDisplayName();
    }
}
