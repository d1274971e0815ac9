/*
 * Base for feed news, holding a timestamp, a read flag and a type. It saves and loads them through
 * a FromData and ToJsonData chain that subclasses extend. Sorting orders news from newest to
 * oldest.
 */
using System.Collections;
using System;

using UnityEngine;

public abstract class News : IComparable, INews
{
    private bool _isRead;
    private DateTime _timestamp;
    public News()
    {
        _isRead = false;
    }

    /// <summary>
    /// This chains to the parameterless constructor, so news built with a timestamp starts unread.
    /// </summary>
    public News(DateTime timestamp) : this()
    {
        this._timestamp = timestamp;
    }

    /// <summary>
    /// Subclasses set the Type before loading, and FromData then sets it again from the saved
    /// "Type" key.
    /// </summary>
    public NewsType Type { get; protected set; }

    public DateTime GetTimestamp()
    {
        return _timestamp;
    }

    public bool IsRead()
    {
        return _isRead;
    }

    public void Read()
    {
        _isRead = true;
    }

    public abstract bool IsNewsFeedType(NewsFeedType type);

    protected virtual void FromData(Hashtable data)
    {
        this.Type = EnumUtil.Parse<NewsType>(JsonUtil.ExtractString(data, "Type"), NewsType.invalid, true);
        // The timestamp is stored as a UTC Windows file-time long, which matches ToFileTimeUtc in
        // ToJsonData.
        this._timestamp = DateTime.FromFileTimeUtc(JsonUtil.ExtractLong(data, "Timestamp"));
        this._isRead = JsonUtil.ExtractBool(data, "IsRead", true, true);
    }

    public virtual Hashtable ToJsonData()
    {
        Hashtable obj = new Hashtable();
        obj["Type"] = this.Type.ToString();
        obj["Timestamp"] = this._timestamp.ToFileTimeUtc();
        obj["IsRead"] = this._isRead;
        return obj;
    }

    public abstract GameObject GetIcon();
    public abstract LocalizedText GetTitle();
    public abstract LocalizedText GetDescription();

    public virtual void Execute() { }

    public int CompareTo(object o)
    {
        News n = o as News;
        if (n != null)
        {
            // The other news's timestamp is compared with this one, which reverses the usual
            // order, so sorting puts newer news first.
            return n.GetTimestamp().CompareTo(this._timestamp);
        }

        // A non-News argument counts as equal.
        return 0;
    }
}
