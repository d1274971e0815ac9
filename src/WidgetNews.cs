/*
 * Builds one news row from the prefab, filling the icon, title, description and an unread marker
 * from the news item, and forwards taps to the item's Execute.
 */
using UnityEngine;

/// <summary>
/// One news-feed row: icon, title and description; tapping it runs the news.
/// </summary>
public class WidgetNews : MonoBehaviour
{
    [SerializeField]
    private RectTransform _icon;

    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private WidgetLocalizedText _description;

    [SerializeField]
    private GameObject _unread;

    private INews _news;

    public static WidgetNews Create(INews news)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetNews).ToString())) as GameObject;
        return go.GetComponent<WidgetNews>().Setup(news);
    }

    private WidgetNews Setup(INews news)
    {
        _news = news;

        if (_icon != null)
        {
            // The news item supplies its own icon object; it is placed only when one comes back.
            GameObject icon = news.GetIcon();
            if (icon != null)
            {
                icon.transform.SetParent(_icon, false);
            }
        }

        if (_title != null)
        {
            _title.SetText(news.GetTitle());
        }

        if (_description != null)
        {
            _description.SetText(news.GetDescription());
        }

        if (_unread != null)
        {
            // The unread marker is set once here and nothing in this class updates it after the
            // item is read.
            _unread.SetActive(!news.IsRead());
        }

        return this;
    }

    public void Execute()
    {
        if (_news != null)
        {
            // Does nothing before Setup has stored a news item.
            _news.Execute();
        }
    }
}
