using UnityEngine;
using System.Collections;
using System;

public enum NewsFeedType
{
    all,
    friends
}

/// <summary>
/// invalid is -1, so an unset NewsType reads as friendCatch.
/// </summary>
public enum NewsType
{
    friendCatch,
    friendScore,
    friendTournament,
    invalid = -1
}

public interface INews
{
    /// <summary>
    /// Each item answers for each feed type itself, so one item can belong to both the all and the
    /// friends feeds.
    /// </summary>
    bool IsNewsFeedType(NewsFeedType type);

    DateTime GetTimestamp();
    /// <summary>
    /// IsRead is the query and Read the command that changes it.
    /// </summary>
    bool     IsRead();
    void     Read();

    GameObject   GetIcon();
    LocalizedText GetTitle();
    LocalizedText GetDescription();

    void Execute();

    /// <summary>
    /// Formats a dataset to save it easily to Json
    /// </summary>
    /// <returns>A hashtable containing all needed information to rebuild the News object</returns>
    System.Collections.Hashtable ToJsonData();
}
