/*
 * Shows a friend's name, progression stars and fisher score through the player-star widget base,
 * reading from a friend instead of the current player. Setup stores the friend and then runs the
 * three refresh overrides in order; each reads _friend, so Setup must come first.
 */
using Loot;
using TMPro;
using UnityEngine;

public class WidgetFriendPlayerStar : WidgetPlayerStar
{
    private ValnevexFriend _friend;
    #region Components
    #endregion

    #region Unity cycles
    /// <summary>
    /// The empty override keeps the base Awake from running.
    /// </summary>
    protected override void Awake()
    {
    }
    #endregion

    #region API
    public void Setup(ValnevexFriend friend)
    {
        _friend = friend;
        UpdateUsername();
        RefreshStars();
        RefreshFisherScore();
    }
    #endregion

    #region Implementation
    protected override void RefreshStars()
    {
        RefreshProgress(AutoSingleton<SocialManager>.Instance.Leaderboards.GetFriendsLeaderboard(LeaderboardType.progression.ToString(), true));

    }

    private void RefreshProgress(Leaderboard leaderboard)
    {
        LeaderboardEntry entry = null;

        // Stars change only when the progression leaderboard holds an entry for this friend;
        // otherwise the previous value stays.
        if (leaderboard != null && leaderboard.LeaderboardId == LeaderboardType.progression.ToString())
        {
            entry = leaderboard.Entries.Find(l => l.ValnevexId == _friend.ValnevexId);

            if (entry != null && _stars != null)
            {
                SetStars(entry.Score);
            }
        }
    }

    protected override void RefreshFisherScore()
    {
        if (_fisherScore != null)
        {
            // The public profile JSON is parsed on every call to total the friend's fisher score.
            Player publicPlayer = Player.FromPublicData(MiniJsonExtensions.hashtableFromJson(_friend.PublicProfileData));
            int friendFisherScore = publicPlayer.FishBook.GetTotalFisherScore();
            _fisherScore.text = string.Format("{0}{1}", InlineSpriteHelper.GetTMProSprite(FoodType.fish.ToString()), friendFisherScore.ToString());
        }
    }

    protected override void UpdateUsername()
    {
        if (_name != null)
        {
            // The display name goes through the shared truncation helper with a limit of 12.
            _name.text = StringUtil.TruncateUsername(_friend.GetDisplayName(), 12);
        }

    }
    #endregion

}
