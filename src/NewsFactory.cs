/*
 * Turns a saved news Hashtable into the matching news subclass. It reads the "Type" name and
 * dispatches on it; an invalid or unsupported type logs a warning and returns null.
 */
using System.Collections;
using UnityEngine;

public class NewsFactory : MonoBehaviour
{
    /// <summary>
    /// Entry point for instantiating a news.
    /// </summary>
    public static INews Create(Hashtable ht)
    {
        // A missing or unknown type name parses to NewsType.invalid, which takes the warning
        // branch.
        NewsType type = EnumUtil.Parse<NewsType>(JsonUtil.ExtractString(ht, "Type"), NewsType.invalid, true);
        if (type != NewsType.invalid)
        {
            return NewsFactory.Create(type, ht);
        }
        else
        {
            Debug.LogWarning("Invalid type. Unable to process news.");
        }

        return null;
    }

    private static INews Create(NewsType type, Hashtable ht)
    {
        // Only the three friend news types are built here; any other valid type falls to the
        // default branch and returns null.
        INews news = null;
        switch (type)
        {
            case NewsType.friendScore: news = new FriendScoreNews(ht); break;
            case NewsType.friendCatch: news = new FriendCatchNews(ht); break;
            case NewsType.friendTournament: news = new FriendTournamentNews(ht); break;
            default: 
                Debug.LogWarning(string.Format("{0} news not supported", type.ToString()));
                break;
        }

        return news;
    }
}
