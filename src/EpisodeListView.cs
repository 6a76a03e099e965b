/*
 * Fills a thumbnail list with one item per episode of a podcast series. LoadEpisodes reads the
 * series' RSS feed through LoadRssFeed, which keeps the channel whose title matches the series
 * row. Each RSS item then becomes a list item whose icon reflects the player's cache and playback
 * state. PodcastRow must be set before LoadEpisodes is called; a null row just clears the list.
 */
using System;
using PocketPodcasts.net.jalvovan.pocketpodcasts;
using System.Net;
using Rss;

namespace PocketPodcasts
{
	public class EpisodeListView : PodcastThumbnailListView
	{
		PodcastRow seriesInfo;
		RssChannel podcastChannel;

		public void LoadEpisodes()
		{
			items.Clear();

			if(PodcastRow == null)
			{
				PodcastGuiUtil.Invalidate(this);
				return;
			}

			// The rss value must be an absolute URI, because the Uri constructor throws on a
			// relative or malformed string.
			LoadRssFeed(new Uri(PodcastRow.rss));

			// No channel of the series' title, or a feed it cannot read, shows no episodes.
			if(PodcastChannel == null)
			{
				PodcastGuiUtil.Invalidate(this);
				return;
			}

			bool progressBarNeedsInitializing = true;
			
			foreach (RssItem episode in PodcastChannel.Items)
			{
				Podcast itemInfo = new Podcast(episode);
				// Each item starts as not on hand, and the NowPlaying check runs after the cache
				// check, so a cached episode that is playing shows as playing.
				Item item = new Item(this.ImageList, itemInfo, Item.ImageIndex.NotOnHand);	
				if (Player.IsCached(item))
					item.ImageIndex = Item.ImageIndex.OnHand;
				if (Player.NowPlaying(item))
					item.ImageIndex = Item.ImageIndex.NowPlaying;
				// Only the first episode in the feed is marked Given and sent to the progress bar;
				// after that the flag stays false.
				if (progressBarNeedsInitializing)
				{
					item.Status = PodcastPlayer.OpenStates.Given;
					PodcastGuiUtil.UpdateProgressBar(this, item);
					progressBarNeedsInitializing = false;
				}
				// With no SeriesInfo every episode is listed; otherwise only the episodes that
				// Player.IsNewGiven accepts are listed.
				if(SeriesInfo == null)
				{
					items.Add(item);
				}
				else if(Player.IsNewGiven(item))
				{
					this.items.Add(item);
				}
			}

			PodcastGuiUtil.Invalidate(this);
		}	

		public void LoadRssFeed(Uri rssLink)
		{
			// The previous series' channel must not stand in for this one.
			podcastChannel = null;
			// Only http and file URIs are read; any other scheme, https included, leaves the
			// channel null, so no episodes are shown.
			if (rssLink.Scheme == Uri.UriSchemeHttp)
			{
				WebRequest request = WebRequest.Create(rssLink);
				using (WebResponse response = request.GetResponse())
				{
					RssFeed rssFeed = RssFeed.Read(response.GetResponseStream());

					foreach (RssChannel channel in rssFeed.Channels)
					{
						// Titles are compared exactly, and if several channels match, the last one
						// wins.
						if (channel.Title == this.PodcastRow.title)
						{
							podcastChannel = channel;
						}
					}
				}
			}
			else if (rssLink.Scheme == Uri.UriSchemeFile)
			{
				// A file URI is read from its path part rather than through a web request.
				RssFeed rssFeed = RssFeed.Read(rssLink.AbsolutePath);
				foreach (RssChannel channel in rssFeed.Channels)
				{
					if (channel.Title == this.PodcastRow.title)
					{
						podcastChannel = channel;
					}
				}
			}
		}

		/// <summary>
		/// Hides the base class's PodcastRow with this class's own field, so code that holds the
		/// control as its base type reaches the other member.
		/// </summary>
		public new PodcastRow PodcastRow
		{ 
			set 
			{ 
				seriesInfo = value;
			}
			get { return seriesInfo; }
		}

		public RssChannel PodcastChannel
		{
			get { return podcastChannel; }
		}
	}
}
