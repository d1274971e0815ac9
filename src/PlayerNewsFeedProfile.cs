using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The news items the player received, each answering for the feeds it belongs to.
/// </summary>
public class PlayerNewsFeedProfile : Profile {
	private List<INews> _news;

	public PlayerNewsFeedProfile(Hashtable data) : base(data) {
		_news = new List<INews>();
		ArrayList list = JsonUtil.ExtractArrayList(data, "News");
		if(list != null) {
			foreach(object o in list) {
				Hashtable nd = o as Hashtable;
				// Unknown news types come back null and are dropped.
				INews news = nd != null ? NewsFactory.Create(nd) : null;
				if(news != null) {
					_news.Add(news);
				}
			}
		}
	}

	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		ArrayList list = new ArrayList();
		foreach(INews news in _news) {
			list.Add(news.ToJsonData());
		}
		data["News"] = list;
		return data;
	}

	public void AddNews(INews news) {
		_news.Add(news);
		GameEvents.OnNewsAdded(news);
	}

	/// <summary>
	/// The news of one feed, newest first.
	/// </summary>
	public List<INews> GetNews(NewsFeedType type) {
		List<INews> news = _news.FindAll(n => n.IsNewsFeedType(type));
		news.Sort((a, b) => b.GetTimestamp().CompareTo(a.GetTimestamp()));
		return news;
	}

	public void ReadNews(NewsFeedType type) {
		foreach(INews news in GetNews(type)) {
			news.Read();
		}
	}
}
