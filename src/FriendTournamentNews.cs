/*
 * Reports a friend's tournament result. It pairs a tournament config with the friend's entry and
 * saves them as the tournament id plus the entry's own JSON. When loaded from a Hashtable, the
 * config is looked up again in the tournament database and the entry is rebuilt from its saved
 * table.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendTournamentNews : FriendNews
{
    private TournamentConfig _config;
    private TournamentEntry _entry;
    public FriendTournamentNews(DateTime timestamp, string valnevexId, string displayName, TournamentConfig config, TournamentEntry entry) : base(timestamp, valnevexId, displayName)
    {
        this.Type = NewsType.friendTournament;
        this._config = config;
        this._entry = entry;
    }

    public FriendTournamentNews(Hashtable ht)
    {
        this.Type = NewsType.friendTournament;
        this.FromData(ht);
    }

    protected override void FromData(Hashtable data)
    {
        // Only the tournament id is saved, so the config comes from the current tournament
        // database when the news is loaded.
        this._config = Databases.TournamentDB.GetTournamentConfig(JsonUtil.ExtractString(data, "TournamentId"));
        // A missing "Entry" key gives an empty Hashtable to TournamentEntry.FromJsonData.
        this._entry = TournamentEntry.FromJsonData(JsonUtil.ExtractHashtable(data, "Entry", new Hashtable(), true));
        base.FromData(data);
    }

    public override Hashtable ToJsonData()
    {
        Hashtable obj = base.ToJsonData();
        obj["TournamentId"] = this._config.Id;
        obj["Entry"] = this._entry.ToJsonData();
        return obj;
    }

    public override GameObject GetIcon()
    {
        // Each call logs this warning and then returns the tournament config's icon.
        Debug.LogWarning("Friends custom games icon not supported");
        return this._config.GetIcon().gameObject;
    }

    public override LocalizedText GetTitle()
    {
        return new LocalizedText("txt_friendTournamentNewsTitle");
    }

    public override LocalizedText GetDescription()
    {
        string displayedName = this.GetDisplayName();
        // The tournament title is passed as a nested localized text, so it is translated along
        // with the outer description.
        return new LocalizedText("txt_friendTournamentNewsDescr", displayedName.Localize(), new LocalizedText(this._config.GetTitleStringId()));
    }
}
