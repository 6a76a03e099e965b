using System;
using System.Collections;

using PocketPodcasts.net.jalvovan.pocketpodcasts;
using Rss;

namespace PocketPodcasts
{
	/// <summary>
	/// A subscribed feed's episodes, found through the directory by the podcast's ID.
	/// </summary>
	internal class DetailsService : IDetailsService
	{
		private string title;
		private Uri url;

		public string Title
		{
			get { return title; }
		}

		public Uri Url
		{
			get { return url; }
		}

		/// <summary>
		/// The feed's episodes in feed order; throws when the directory does not know the ID or
		/// the feed cannot be read.
		/// </summary>
		public EpisodeDetails[] GetDetails(int podcastID)
		{
			PodcastRow row = new ppWSDL().GetPodcastInfoByID(podcastID);
			if (row == null)
			{
				throw new ArgumentException("Unknown podcast " + podcastID);
			}

			url = new Uri(row.rss);
			RssChannel channel = RssFeed.Read(url.AbsoluteUri).Channels[0];
			title = channel.Title;

			ArrayList episodes = new ArrayList();
			foreach (RssItem item in channel.Items)
			{
				episodes.Add(new EpisodeDetails(item.Title, item.Description, item.PubDate, item.EnclosureUrl));
			}
			return (EpisodeDetails[])episodes.ToArray(typeof(EpisodeDetails));
		}
	}
}
