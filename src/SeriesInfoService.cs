/*
 * Finds a feed's series row on the web service by its channel title, registering the feed with the
 * service first when no row exists for it.
 */
using System;
using PocketPodcasts.net.jalvovan.pocketpodcasts;
using Rss;

namespace PocketPodcasts
{
	class SeriesInfoService
	{
		ppWSDL WebSvc;

		public SeriesInfoService()
		{
			WebSvc = new ppWSDL();
		}

		public PodcastRow GetSeriesInfo(string rssUrl)
		{
			Uri rssLink = new Uri(rssUrl);
			RssFeed rssFeed = RssFeed.Read(rssLink.AbsoluteUri);
			// Only the first channel of the feed is used.
			RssChannel channel = rssFeed.Channels[0];

			string title = channel.Title;
			// Lookups use at most 64 characters of the title, while RegisterPodcast receives the
			// full title; a 70-character title is looked up by its first 64 characters.
			if (title.Length > 64)
				title = title.Substring(0, 64);
			PodcastRow seriesInfo = WebSvc.GetPodcastInfo(title);
			if (seriesInfo != null)
				return seriesInfo;

			string category = "";
			if (channel.Categories.Count >= 1)
				category = channel.Categories[0].Name;

			WebSvc.RegisterPodcast(channel.Title, rssLink.AbsoluteUri, channel.ManagingEditor, channel.Link.AbsoluteUri, channel.Description, category);

			seriesInfo = WebSvc.GetPodcastInfo(title);
			if (seriesInfo != null)
				return seriesInfo;

			// Reached when the row is still missing even after registering the feed.
			throw new Exception("Unable to add/retrieve podcast from the web service");
		}
	}
}
