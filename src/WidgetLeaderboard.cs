/*
 * Builds scrollable leaderboard lists out of one prefab-instantiated entry widget per leaderboard
 * row. The abstract list keeps the created widgets so Clear can destroy them, toggles an empty
 * view and scrolls to the local player's row after layout. Each entry widget decides whether its
 * row is the local player, picks a picture and a name, and shows the position and a score. The
 * score first goes through GetAdjustedScore and then FormatScore, and subclasses override both.
 * The friends list gives tied scores the same position and rebuilds itself whenever a
 * friends-leaderboard update arrives for its id.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(ScrollRect))]
public abstract class WidgetLeaderboard : MonoBehaviour
{
    /// <summary>
    /// Activated only when the number of entries passed to RefreshEmpty is zero.
    /// </summary>
    [SerializeField]
    private RectTransform _empty = null;

    [SerializeField]
    protected ScrollRect _scrollRect = null;

    protected string _leaderboardId;

    /// <summary>
    /// Created lazily on the first AddWidget, so Clear handles a list that was never filled.
    /// </summary>
    private List<WidgetLeaderboardEntry> _widgets;


    public abstract WidgetLeaderboard Setup(string leaderboardId, bool biggerIsBetter);

    /// <summary>
    /// Falls back to the ScrollRect on the same object, which the RequireComponent attribute
    /// guarantees, before subclasses run OnAwake.
    /// </summary>
    private void Awake()
    {
        if(_scrollRect == null)
        {
            _scrollRect = GetComponent<ScrollRect>();
        }

        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    protected void RefreshEmpty(int nbEntries)
    {
        if (_empty)
        {
            _empty.gameObject.SetActive(nbEntries == 0);
        }
    }
        

    protected void Clear()
    {
        // Stops a pending scroll-to-widget coroutine so it does not run against widgets that are
        // about to be destroyed.
        StopAllCoroutines();

        if (_widgets != null)
        {
            _widgets.ForEach(w => Destroy(w.gameObject));
            _widgets.Clear();
        }
    }

    protected void AddWidget(WidgetLeaderboardEntry widget)
    {
        if (_widgets == null)
        {
            _widgets = new List<WidgetLeaderboardEntry>();
        }

        _widgets.Add(widget);
    }

    protected void CenterToWidget(RectTransform target)
    {
        // Coroutines cannot be started on an inactive object, so centering is skipped when the
        // list is not active and enabled.
        if (isActiveAndEnabled)
        {
            StopAllCoroutines();
            StartCoroutine(CenterToWidgetCR(target));
        }
    }

    private IEnumerator CenterToWidgetCR(RectTransform target)
    {
        // wait for layouts to update
        yield return null;

        RectTransform scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
        // Keeps waiting while the viewport has no height, because the division below needs real
        // sizes.
        while(scrollRectTransform.rect.height <= 0)
        {
            yield return null;
        }

        // Maps the row's distance from the content top into a 0 to 1 scroll value. For example, y
        // -450, row height 100 and viewport 600 give 400, then 100; with content 1600 the result
        // is 100/1000 = 0.1, so the list scrolls to 0.9.
        float absPosition = Mathf.Abs(target.anchoredPosition.y) - target.rect.height / 2f;
        float positionNormalized = (absPosition - scrollRectTransform.rect.height / 2f) / (_scrollRect.content.rect.height - scrollRectTransform.rect.height);
        _scrollRect.verticalNormalizedPosition = Mathf.Clamp01(1f - positionNormalized);
    }
}

/// <summary>
/// One row of a leaderboard: background, picture, name, position, score and an optional fish
/// rating.
/// </summary>
public abstract class WidgetLeaderboardEntry : MonoBehaviour
{
    [SerializeField]
    private Image _visual = null;

    [SerializeField]
    private Image _backgroundNormal = null;

    [SerializeField]
    private Image _backgroundSelected = null;

    [SerializeField]
    private TextMeshProUGUI _name = null;
    
    [SerializeField]
    private TextMeshProUGUI _value = null;

    [SerializeField]
    private TextMeshProUGUI _position = null;

    [SerializeField]
    private LeaderboardEntryFormat _format = LeaderboardEntryFormat.normal;

    [SerializeField]
    private WidgetRating _rating = null;


    protected string _leaderboardId;

    /// <summary>
    /// The sprite set on the prefab, restored before each picture load so a row without a picture
    /// keeps it.
    /// </summary>
    private Sprite _default = null;


    protected abstract string GetDisplayName();

    private void Awake()
    {
        if (_visual != null)
        {
            _default = _visual.sprite;
        }
    }

    protected virtual void Refresh(string valnevexId, string displayName, float score, int position)
    {                
        Credentials credentials = BackendManager.Instance.Credentials;

        // The row counts as the local player's when its id equals the backend credentials' Rid.
        bool me = (credentials.Rid == valnevexId);

        // A friend lookup is done only for other players, because the local player's picture comes
        // from the credentials.
        ValnevexFriend friend = (!me) ? SocialManager.Instance.Friends.GetFriend(valnevexId) : null;

        // background
        if (_backgroundNormal != null)
        {
            _backgroundNormal.gameObject.SetActive(!me);
        }

        if (_backgroundSelected != null)
        {
            _backgroundSelected.gameObject.SetActive(me);
        }

        // visual
        if (_visual != null)
        {
            _visual.sprite = _default;

            string pictureUrl = string.Empty;

            if (me)
            {
                pictureUrl = SocialManager.Instance.GetPictureUrl(credentials.Fbid, credentials.Gcid, credentials.Gid);
            }
            else if (friend != null)
            {
                pictureUrl = friend.PictureUrl;
            }           

            // Called even when no picture is found, in which case the url is empty and the default
            // sprite was already restored.
            ImageHelper.CreateImageFromUrl(pictureUrl, _visual);
        }

        // name
        if (_name != null)
        {
            if (me)
            {
                _name.text = "txt_you".Localize();
            }
            else
            {
                _name.text = GetDisplayName();
            }
        }

        // position
        if (_position != null)
        {
            // The position is shown with a trailing dot, e.g. 3 becomes "3.".
            _position.text = position.ToString() + ".";
        }

        // value
        float adjusted = GetAdjustedScore(score);

        // The score is adjusted once and the same value is used for the text and for the rating.
        if (_value != null)
        {
            _value.text = FormatScore(adjusted);
        }

        // rating
        if (_rating != null && _leaderboardId.Contains("fish"))
        {
            // A rating is shown only when the id contains "fish" and names a valid fish config.
            FishConfig config = Databases.FishDB.GetFishConfig(_leaderboardId);
            if (config.IsValid())
            {
                UpdateRating(adjusted);
            }
        }
    }

    protected void UpdateRating(float adjustedScore)
    {
        if (_rating != null)
        {
            // A result of Rating.None hides the rating object instead of setting it up.
            Rating rate = FishFactory.FishGeneration.ComputeRatingFromFactor(adjustedScore);           
            if (rate != Rating.None)
            {
                _rating.Setup(rate);
            }
            else
            {
                _rating.gameObject.SetActive(false);
            }
        }
    }

    protected virtual string FormatScore(float score)
    {
        string text = score.ToString();

        // Fish leaderboards can show the score as mass or length; the normal format and non-fish
        // ids keep the plain number.
        FishConfig fishConfig = Databases.FishDB.GetFishConfig(_leaderboardId);
        if (fishConfig.IsValid())
        {
            switch(_format)
            {
                case LeaderboardEntryFormat.mass:
                    text = UnitUtil.GetFormattedMass(fishConfig.GetMass(score));
                    break;

                case LeaderboardEntryFormat.length:
                    text = UnitUtil.GetFormattedLength(fishConfig.GetLength(score));
                    break;
            }
        }

        return text;
    }

    protected virtual float GetAdjustedScore (float score)
    {
        float adjusted = score;

        FishConfig config = Databases.FishDB.GetFishConfig(_leaderboardId);
        if (config.IsValid())
        {
            // Fish scores are scaled down by a million, e.g. 2,500,000 becomes 2.5, which the
            // formatters and the rating then use.
            adjusted = score * 0.000001f;
        }

        return adjusted;
    }
}

/// <summary>
/// Leaderboard of the player's friends, built from the social manager's friends leaderboard.
/// </summary>
public class WidgetLeaderboardFriends : WidgetLeaderboard
{
    public static WidgetLeaderboard Create(string leaderboardId, bool biggerIsBetter)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardFriends).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardFriends>().Setup(leaderboardId, biggerIsBetter);
    }

    /// <summary>
    /// Subscribes to the static update event, and OnDestroy unsubscribes so a destroyed list is not
    /// called.
    /// </summary>
    protected override void OnAwake()
    {
        SystemEvents.LeaderboardFriendsUpdatedEvent += OnLeaderboardUpdated;

        base.OnAwake();
    }
    private void OnDestroy()
    {
        SystemEvents.LeaderboardFriendsUpdatedEvent -= OnLeaderboardUpdated;
    }

    public override WidgetLeaderboard Setup(string leaderboardId, bool biggerIsBetter)
    {
        _leaderboardId = leaderboardId;

        Leaderboard leaderboard = SocialManager.Instance.Leaderboards.GetFriendsLeaderboard(leaderboardId, biggerIsBetter);

        Refresh(leaderboard);

        return this;
    }

    protected void Refresh(Leaderboard leaderboard)
    {
        if (leaderboard != null)
        {
            // The old rows are destroyed before the new ones are built, so the list never shows
            // both.
            Clear();

            if (_scrollRect != null && _scrollRect.content != null)
            {
                WidgetLeaderboardFriendsEntry me = null;
                int position = 0;
                // Ties share a position and the next distinct score takes the next number, so
                // scores 100, 100, 90 get positions 1, 1, 2.
                int prevScore = -1;

                foreach (LeaderboardEntry entry in leaderboard.Entries)
                {
                    if (prevScore != entry.Score)
                    {
                        position++;
                    }
                    prevScore = (int)entry.Score;

                    WidgetLeaderboardFriendsEntry widget = WidgetLeaderboardFriendsEntry.Create(entry, leaderboard.LeaderboardId, position);
                    widget.transform.SetParent(_scrollRect.content, false);

                    // The row is remembered so the list can scroll to it once all rows are added.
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
            }
        }
    }

    /// <summary>
    /// Update events are broadcast for every leaderboard, so only the one with this list's id
    /// rebuilds it.
    /// </summary>
    private void OnLeaderboardUpdated(Leaderboard leaderboard)
    {
        if (leaderboard.LeaderboardId == _leaderboardId)
        {
            Refresh(leaderboard);
        }
    }
}

public class WidgetLeaderboardFriendsEntry : WidgetLeaderboardEntry
{
    private LeaderboardEntry _entry;

    public static WidgetLeaderboardFriendsEntry Create(LeaderboardEntry entry, string leaderboardId, int position)
    {
        GameObject widget = Instantiate(Resources.Load(typeof(WidgetLeaderboardFriendsEntry).ToString())) as GameObject;
        return widget.GetComponent<WidgetLeaderboardFriendsEntry>().Setup(entry, leaderboardId, position);        
    }

    public WidgetLeaderboardFriendsEntry Setup(LeaderboardEntry entry, string leaderboardId, int position)
    {
        _entry = entry;
        _leaderboardId = leaderboardId;

        if (entry != null)
        {
            Refresh(entry.ValnevexId, entry.GetDisplayName(), entry.Score, position);
        }

        return this;
    }

    /// <summary>
    /// Reads the name from the entry stored in Setup.
    /// </summary>
    protected override string GetDisplayName()
    {
        return _entry.GetDisplayName();
    }
}
