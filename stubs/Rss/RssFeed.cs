// Stand-in for the RSS library the program was built against, which no package registry serves:
// it reads an RSS 2.0 feed through WebRequest (http and file URLs) with System.Xml and holds only
// the members that the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace Rss
{
	public class RssFeed
	{
		public List<RssChannel> Channels = new List<RssChannel>();

		public static RssFeed Read(string url)
		{
			XmlDocument document = new XmlDocument();
			using (WebResponse response = WebRequest.Create(url).GetResponse())
			using (Stream stream = response.GetResponseStream())
			{
				document.Load(stream);
			}

			RssFeed feed = new RssFeed();
			foreach (XmlElement channelElement in document.SelectNodes("/rss/channel"))
			{
				feed.Channels.Add(new RssChannel(channelElement));
			}
			if (feed.Channels.Count == 0)
			{
				throw new FormatException("Not an RSS feed: " + url);
			}
			return feed;
		}

		internal static string Text(XmlElement parent, string name)
		{
			XmlElement element = parent[name];
			return element == null ? "" : element.InnerText.Trim();
		}
	}

	public class RssChannel
	{
		public string Title;
		public string Description;
		public string ManagingEditor;
		public Uri Link;
		public List<RssCategory> Categories = new List<RssCategory>();
		public List<RssItem> Items = new List<RssItem>();

		internal RssChannel(XmlElement channel)
		{
			Title = RssFeed.Text(channel, "title");
			Description = RssFeed.Text(channel, "description");
			ManagingEditor = RssFeed.Text(channel, "managingEditor");
			string link = RssFeed.Text(channel, "link");
			if (link.Length > 0)
			{
				Link = new Uri(link);
			}
			foreach (XmlElement category in channel.SelectNodes("category"))
			{
				Categories.Add(new RssCategory(category.InnerText.Trim()));
			}
			foreach (XmlElement item in channel.SelectNodes("item"))
			{
				Items.Add(new RssItem(item));
			}
		}
	}

	public class RssCategory
	{
		public string Name;

		internal RssCategory(string name)
		{
			Name = name;
		}
	}

	public class RssItem
	{
		public string Title;
		public string Description;
		public string PubDate;
		/// <summary>
		/// The enclosure's URL; null when the item has none.
		/// </summary>
		public Uri EnclosureUrl;

		internal RssItem(XmlElement item)
		{
			Title = RssFeed.Text(item, "title");
			Description = RssFeed.Text(item, "description");
			PubDate = RssFeed.Text(item, "pubDate");
			XmlElement enclosure = item["enclosure"];
			if (enclosure != null && enclosure.GetAttribute("url").Length > 0)
			{
				EnclosureUrl = new Uri(enclosure.GetAttribute("url"));
			}
		}
	}
}
