using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PocketPodcasts.net.jalvovan.pocketpodcasts;
using Xunit;

namespace PocketPodcasts.Tests
{
	public class RulesTests
	{
		[Fact]
		public void PodcastListLoadsSavesKeepsNewestFirstRemovesAndMatchesTitleAndDate()
		{
			using (TempSettings settings = new TempSettings())
			{
				PodcastList list = PodcastList.LoadFromXml(settings.ListPath);
				Assert.Empty(list.PodcastInfo);
				list.AddItem(settings.Episode("B", "01 Dec 2026 10:00:00 GMT", false));
				list.AddItem(settings.Episode("Undated", "soon", false));
				list.AddItem(settings.Episode("A", "01 Dec 2026 10:00:00 GMT", false));
				list.AddItem(settings.Episode("Newest", "03 Dec 2026 10:00:00 GMT", false));
				list.SaveToXml();

				PodcastList loaded = PodcastList.LoadFromXml(settings.ListPath);
				// Episodes come back newest first. The two on 01 Dec are ordered A before B even
				// though B was added first. The unparsable "soon" date sorts last.
				Assert.Equal(new[] { "Newest", "A", "B", "Undated" }, loaded.PodcastInfo.Select(p => p.EpisodeTitle));
				Assert.Equal(list[1].FilePath, loaded[1].FilePath);
				// A match needs both the title and the date, so the same title with another date
				// is not found.
				Assert.True(loaded.Contains("A", "01 Dec 2026 10:00:00 GMT"));
				Assert.False(loaded.Contains("A", "03 Dec 2026 10:00:00 GMT"));

				// After the reload, index 1 holds "A", so removing it leaves the order of the
				// others unchanged.
				loaded.RemoveItem(loaded[1]);
				Assert.Equal(new[] { "Newest", "B", "Undated" }, loaded.PodcastInfo.Select(p => p.EpisodeTitle));
			}
		}

		[Fact]
		public void PodcastInfoParsesFeedDatesAndTakesItsFileNameFromTheEpisodeUrl()
		{
			using (TempSettings settings = new TempSettings())
			{
				// The description is null and the enclosure URL carries a query string.
				PodcastInfo info = new PodcastInfo(new EpisodeDetails("T", null, "Tue, 01 Dec 2026 10:00:00 +0000",
					new Uri("http://feeds.example/shows/t.mp3?id=7")), "Series");
				Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc), info.PubDateToDateTime().ToUniversalTime());
				// The file name is the last path segment of the URL without its query, "t.mp3". It
				// is joined to the download folder with a backslash.
				Assert.Equal(settings.Dir + "\\t.mp3", info.FilePath);
				Assert.Equal("", info.Description);

				info.PubDate = "some day";
				// An unparsable date gives DateTime.MinValue instead of throwing.
				Assert.Equal(DateTime.MinValue, info.PubDateToDateTime());
			}
		}

		[Fact]
		public void StringUtilCleansFeedText()
		{
			Assert.Equal("x <b>", StringUtil.StripXmlCDATATags("<![CDATA[x <b>]]>"));
			// Without the closing "]]>", the text is returned unchanged.
			Assert.Equal("<![CDATA[x", StringUtil.StripXmlCDATATags("<![CDATA[x"));
			// "one two three" is cut back to the last whole word within 9 characters, "one two",
			// and "..." is appended. "abcdefgh" has no space, so it is cut at exactly 4
			// characters.
			Assert.Equal("one two...", StringUtil.ChopPhraseDownToLength("one two three", 9));
			Assert.Equal("abcd...", StringUtil.ChopPhraseDownToLength("abcdefgh", 4));
			Assert.Equal("short", StringUtil.ChopPhraseDownToLength("short", 9));
			Assert.Equal("e.mp3", StringUtil.GetMediaFileName("http://h/e.mp3?x=1"));
			Assert.Equal("e.ogg", StringUtil.GetMediaFileName("http://h/e.ogg"));
			Assert.Equal("a b", StringUtil.StripHTML("<p>a <i>b</i></p>"));
			Assert.Equal("", StringUtil.StripHTML(null));
			Assert.Equal("abc", StringUtil.StripNewLines("a\r\nb\nc"));
		}

		[Fact]
		public void SubscriptionsAddOnceRemoveAndSurviveAReload()
		{
			using (TempSettings settings = new TempSettings())
			{
				Subscriptions subscriptions = new Subscriptions();
				subscriptions.LoadSubscriptions();
				// A new ID returns 1. Adding ID 1 again returns 0 and keeps the first title.
				Assert.Equal(1, subscriptions.AddSubscription("One", 1));
				Assert.Equal(1, subscriptions.AddSubscription("Two", 2));
				Assert.Equal(0, subscriptions.AddSubscription("One again", 1));

				Subscriptions reloaded = new Subscriptions();
				reloaded.LoadSubscriptions();
				// Subscriptions are saved as they are added, so a new instance sees both in
				// insertion order.
				Assert.Equal(new[] { "One", "Two" }, reloaded.Items.Select(s => s.podcastTitle));
				Assert.True(reloaded.RemoveSubscription(1));
				// A second removal of the same ID reports false.
				Assert.False(reloaded.RemoveSubscription(1));
				reloaded.LoadSubscriptions();
				Assert.Equal(new[] { 2 }, reloaded.Items.Select(s => s.podcastID));
			}
		}

		[Fact]
		public void SeriesInfoServiceRegistersAFeedOnceEvenWithALongTitle()
		{
			using (DirectoryServer server = new DirectoryServer())
			{
				string title = new string('x', 70);
				string feed = server.AddFeed("long.xml", title, "Only");
				// The second call must find the feed already registered and reuse its ID rather
				// than add a new one.
				PodcastRow first = new SeriesInfoService().GetSeriesInfo(feed);
				PodcastRow again = new SeriesInfoService().GetSeriesInfo(feed);
				Assert.Equal(first.podcastID, again.podcastID);
				// The 70-character title is stored cut to its first 64 characters.
				Assert.Equal(title.Substring(0, 64), again.title);
				Assert.Equal("http://feeds.example/long.xml", again.rss);
				Assert.Null(new ppWSDL().GetPodcastInfoByID(first.podcastID + 1));
			}
		}

		[Fact]
		public void SubscriptionListIsLoadedOnlyWhenNoFeedIsStillRetrieved()
		{
			SubscriptionListView view = new SubscriptionListView();
			view.Items.Add(new CoolItem { Description = "Latest" });
			// An item still showing the waiting message counts as a feed not yet retrieved.
			view.Items.Add(new CoolItem { Description = SubscriptionListViewHelper.WaitingMsg });
			Assert.False(view.CheckIfAllLoaded());
			Assert.False(view.AllLoaded);
			((CoolItem)view.Items[1]).Description = "Unavailable";
			Assert.True(view.CheckIfAllLoaded());
			Assert.True(view.AllLoaded);
		}

		[Fact]
		public void FeedViewerGreysByTitleAndDateAndCutsDescriptions()
		{
			using (TempSettings settings = new TempSettings())
			{
				// The saved episode matches the first feed item by both title and date, so only
				// that item is greyed. The second item has the same title but a later date.
				settings.Save(settings.Episode("Same", "01 Dec 2026 10:00:00 GMT", false));
				string longText = "<p>" + new string('a', 60) + "\r\n<b>" + new string('b', 60) + "</b></p>";
				FeedViewer viewer = new FeedViewer(new[] {
					new EpisodeDetails("Same", longText, "01 Dec 2026 10:00:00 GMT", null),
					new EpisodeDetails("Same", "<![CDATA[plain]]>", "02 Dec 2026 10:00:00 GMT", null) }, "S");
				CoolItem[] items = viewer.Items.Cast<CoolItem>().ToArray();
				Assert.Equal("PocketPodcasts.feedEpisodeGray.bmp", items[0].IconResourceString);
				Assert.Equal("PocketPodcasts.feedEpisode.bmp", items[1].IconResourceString);
				// Tags and line breaks are removed, then the text is cut to 100 characters, 60 a's
				// plus 40 b's, with no "..." added.
				Assert.Equal(new string('a', 60) + new string('b', 40), items[0].Description);
				Assert.Equal("plain", items[1].Description);
			}
		}

		[Fact]
		public void DownloaderReportsProgressOnAKnownLengthKeepsAnUnknownOneAndTellsTheQueue()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				// The file is 2.5 MiB, which tests how partial megabytes are reported.
				File.WriteAllBytes(Path.Combine(server.WebDir, "big.mp3"), new byte[5 * 1024 * 1024 / 2]);
				PodcastInfo info = settings.Episode("big", "01 Dec 2026 10:00:00 GMT", false);
				PodcastDownloader2 downloader = new PodcastDownloader2(new Uri("http://feeds.example/big.mp3"), info);
				object told = null;
				DownloadQueueChangedEvent listener = (sender, e) => told = sender;
				Globals.DownloadQueueChanged += listener;
				try
				{
					downloader.Download();
				}
				finally
				{
					Globals.DownloadQueueChanged -= listener;
				}

				Assert.Equal(100, downloader.PercentCompleted);
				// 2.5 MiB is reported as 2 whole megabytes, both for the total and for what was
				// received.
				Assert.Equal(2, downloader.TotalMegs);
				Assert.Equal(2, downloader.MegsReceived);
				Assert.Equal(0, downloader.SecondsRemaining);
				Assert.False(downloader.DownloadFailed);
				// The download-queue event is raised with the downloader itself as the sender.
				Assert.Same(downloader, told);
				// The stored path uses backslashes, so they are turned into slashes to open the
				// file here.
				Assert.Equal(5 * 1024 * 1024 / 2, new FileInfo(info.FilePath.Replace('\\', '/')).Length);
				Assert.Equal(new[] { "Download completed." }, screen.Shown);

				// A host that sends no length and closes at the end, past the 21 MB where the
				// percentage of a -1 length overflowed.
				TcpListener host = new TcpListener(IPAddress.Loopback, 0);
				host.Start();
				// The fake host reads the request and answers with no Content-Length header. It
				// then sends 22 MiB and closes the connection, which marks the end of the body.
				ThreadPool.QueueUserWorkItem(delegate
				{
					using (TcpClient client = host.AcceptTcpClient())
					using (NetworkStream stream = client.GetStream())
					{
						stream.Read(new byte[4096], 0, 4096);
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n");
						stream.Write(head, 0, head.Length);
						stream.Write(new byte[22 * 1024 * 1024], 0, 22 * 1024 * 1024);
					}
				});
				PodcastInfo unsized = settings.Episode("unsized", "02 Dec 2026 10:00:00 GMT", false);
				PodcastDownloader2 unknown = new PodcastDownloader2(
					new Uri("http://127.0.0.1:" + ((IPEndPoint)host.LocalEndpoint).Port + "/unsized.mp3"), unsized);
				unknown.Download();
				host.Stop();

				Assert.Equal(new[] { "Download completed.", "Download completed." }, screen.Shown);
				Assert.Equal(22 * 1024 * 1024, new FileInfo(unsized.FilePath.Replace('\\', '/')).Length);
				// With no known length, the percentage and time remaining stay at 0.
				Assert.Equal(0, unknown.PercentCompleted);
				Assert.Equal(0, unknown.SecondsRemaining);
				// The finished download is written to the saved episode list on disk.
				Assert.True(PodcastList.LoadFromXml(settings.ListPath).Contains("unsized", unsized.PubDate));
			}
		}
	}
}
