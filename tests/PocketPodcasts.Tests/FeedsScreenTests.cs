/*
 * Tests the Feeds screen, a SubscriptionForm with its SubscriptionListView: listing feeds, adding
 * and deleting them, downloading the latest episode, the download manager and the directory
 * search. Feeds start loading once the list has its handle, so the tests call Settle before they
 * read the list or act on it. Main also serves as an entry point that one test runs in a separate
 * mono process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PocketPodcasts.net.jalvovan.pocketpodcasts;
using Xunit;

namespace PocketPodcasts.Tests
{
	public class FeedsScreenTests
	{
		/// <summary>
		/// Registers the feed with the directory and subscribes to it, as Add Feed does.
		/// </summary>
		internal static int Subscribe(string url)
		{
			// The result of AddSubscription is ignored here, so a duplicate subscription goes
			// unreported.
			PodcastRow row = new SeriesInfoService().GetSeriesInfo(url);
			Subscriptions subscriptions = new Subscriptions();
			subscriptions.LoadSubscriptions();
			subscriptions.AddSubscription(row.title, row.podcastID);
			return row.podcastID;
		}

		internal static SubscriptionListView ShowLoaded(SubscriptionForm form)
		{
			// Show creates the list's handle, which starts its feeds loading in OnHandleCreated,
			// so Settle has to follow.
			form.Show();
			SubscriptionListView view = User.Find<SubscriptionListView>(form);
			Settle(view);
			return view;
		}

		/// <summary>
		/// Waits until every feed has loaded and its work item has let go of the list.
		/// </summary>
		internal static void Settle(SubscriptionListView view)
		{
			Screen.WaitFor(() =>
			{
				// CheckIfAllLoaded only looks for the waiting text, so TryEnter on Items is also
				// needed to learn whether a work item still holds the list's lock; the lock is
				// only probed and is given back at once.
				if (!view.CheckIfAllLoaded() || !Monitor.TryEnter(view.Items))
					return false;
				Monitor.Exit(view.Items);
				return true;
			});
		}

		private static string[] Column(SubscriptionListView view, Func<CoolItem, string> column)
		{
			return view.Items.Cast<CoolItem>().Select(column).ToArray();
		}

		private static string[] Subscribed()
		{
			Subscriptions subscriptions = new Subscriptions();
			subscriptions.LoadSubscriptions();
			return subscriptions.Items.Select(s => s.podcastTitle).ToArray();
		}

		[Fact]
		public void ListShowsEachFeedsLatestEpisodeOrUnavailable()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				Subscribe(DirectoryServer.SampleFeed);
				Subscriptions subscriptions = new Subscriptions();
				subscriptions.LoadSubscriptions();
				// ID 99 is not registered with the directory, so this feed is expected to show
				// Unavailable rather than the waiting text.
				subscriptions.AddSubscription("Unknown to the directory", 99);
				using (SubscriptionForm form = new SubscriptionForm())
				{
					SubscriptionListView view = ShowLoaded(form);
					Assert.Equal(new[] { "Episode 2: Handhelds", "Unavailable" }, Column(view, i => i.Description));
					Assert.Equal(2, view.Episodes[0].Length);
					Assert.True(User.Menu(form, "Download").Enabled);
				}
			}
		}

		[Fact]
		public void AddFeedSubscribesOnceAndReportsEmptyAndUnreachableUrls()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			using (SubscriptionForm form = new SubscriptionForm())
			{
				SubscriptionListView view = ShowLoaded(form);
				string url = null;
				// Each Add Feed click opens the dialog, types the current url and presses Add.
				// Setting DialogResult then closes the modal dialog whether Add succeeded or only
				// showed a message.
				screen.On<FeedUrlInputDlg>(dialog =>
				{
					User.Find<TextBox>(dialog).Text = url;
					User.Menu(dialog, "Add").PerformClick();
					dialog.DialogResult = DialogResult.Cancel;
				});
				// The four inputs reach each branch. A blank URL trims to empty, the sample feed
				// subscribes, the same feed again is a duplicate, and a URL the directory cannot
				// fetch gives a 404. The success shows no message, so only three messages are
				// expected.
				foreach (string typed in new[] { " ", DirectoryServer.SampleFeed, DirectoryServer.SampleFeed, "http://feeds.example/none.xml" })
				{
					url = typed;
					// A successful Add reloads the list and starts its feeds again, so each click
					// waits for the list to settle first.
					Settle(view);
					User.Menu(form, "Menu", "Add Feed").PerformClick();
				}

				Assert.Equal(new[] {
					"Please enter the feed's URL.",
					"You are already subscribed to this feed.",
					"Unable to add the feed: The remote server returned an error: (404) Not Found." }, screen.Shown);
				Assert.Equal(new[] { "Sample Podcast" }, Subscribed());
				Settle(view);
				Assert.Equal(new[] { "Sample Podcast" }, Column(view, i => i.Title));
				Assert.True(User.Menu(form, "Download").Enabled);
			}
		}

		[Fact]
		public void DeleteAsksThenRemovesTheSelectedFeedAndRefreshReloads()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				Subscribe(DirectoryServer.SampleFeed);
				// Sample Podcast, subscribed first, is the row that Delete removes, as the asserts
				// below expect.
				Subscribe(server.AddFeed("second.xml", "Second", "Only"));
				using (SubscriptionForm form = new SubscriptionForm())
				{
					SubscriptionListView view = ShowLoaded(form);
					User.Menu(form, "Menu", "Delete").PerformClick();
					Assert.Equal(new[] { "Delete Feed?" }, screen.Shown);
					Assert.Equal(new[] { "Second" }, Subscribed());
					Settle(view);
					Assert.Equal(new[] { "Second" }, Column(view, i => i.Title));

					// Subscribing again puts Sample Podcast after Second, so Refresh should show
					// both in subscription order.
					Subscribe(DirectoryServer.SampleFeed);
					User.Menu(form, "Menu", "Refresh").PerformClick();
					Settle(view);
					Assert.Equal(new[] { "Only", "Episode 2: Handhelds" }, Column(view, i => i.Description));
				}
			}
		}

		/// <summary>
		/// Closes the Feeds screen while its feed still loads, lets the feed answer, then uses the
		/// main screen. The test below runs it in a process of its own: there, as in the program,
		/// an exception that leaves a thread-pool work item ends the process, which the test
		/// host's settings prevent.
		/// </summary>
		[STAThread]
		public static int Main()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				// A feed that answers only when written: a named pipe behind a file URL.
				server.AddFeed("slow.xml", "Slow", "Late");
				string feed = Path.Combine(server.WebDir, "slow.xml");
				Subscribe("file://" + feed);
				// The feed file is moved aside and a FIFO is made at its path, so reading the file
				// URL blocks until something writes to the pipe.
				File.Move(feed, feed + ".txt");
				Process.Start("mkfifo", "\"" + feed + "\"").WaitForExit();

				SubscriptionListView closed = null;
				// When Feeds... opens the Feeds screen, the screen is closed at once while its
				// feed is still blocked on the pipe, and its list is kept so the test can check it
				// later.
				screen.On<SubscriptionForm>(feeds =>
				{
					closed = User.Find<SubscriptionListView>(feeds);
					feeds.Close();
				});
				using (MainForm form = new MainForm())
				{
					form.Show();
					User.Menu(form, "Menu", "Feeds...").PerformClick();
					Assert.Equal(SubscriptionListViewHelper.WaitingMsg, ((CoolItem)closed.Items[0]).Description);

					// Copying the saved feed into the pipe unblocks the reader, and Settle then
					// waits for the closed list's work item to finish.
					Process.Start("cp", string.Format("\"{0}.txt\" \"{0}\"", feed)).WaitForExit();
					Settle(closed);
					settings.Save(settings.Episode("Still here", "", true));
					// The main screen is used after that late work item, and the run returns 0
					// only if the process is still alive.
					User.Menu(form, "Menu", "Refresh").PerformClick();
					Assert.Equal("Still here", ((CoolItem)User.Find<PodcastListView>(form).Items[0]).Title);
				}
			}
			return 0;
		}

		[Fact]
		public void ClosingTheScreenWhileAFeedLoadsLeavesTheProgramRunning()
		{
			// Where the build put it: the test host may run a shadow copy.
			string program = new Uri(typeof(FeedsScreenTests).Assembly.CodeBase).LocalPath;
			// Runs this test assembly under mono as a program, so Main above runs in a process of
			// its own and its exit code reaches the assert.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\"");
			start.UseShellExecute = false;
			Process run = Process.Start(start);
			run.WaitForExit();
			Assert.Equal(0, run.ExitCode);
		}

		[Fact]
		public void DownloadsShowsTheManagerOnlyWhileADownloadRuns()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			using (SubscriptionForm form = new SubscriptionForm())
			{
				form.Show();
				User.Menu(form, "Menu", "Downloads").PerformClick();
				// With no active downloaders, the menu shows only this message instead of the
				// manager.
				Assert.Equal(new[] { "No active downloads." }, screen.Shown);

				PodcastDownloader2 running = new PodcastDownloader2(new Uri("http://feeds.example/a.mp3"),
					settings.Episode("Running", "", false));
				// Adding a downloader to Globals.ActivePodcastDownloaders makes the same menu open
				// the DownloadManager, which is expected to list that downloader's FileName.
				Globals.ActivePodcastDownloaders.Add(running);
				string[] listed = null;
				screen.On<DownloadManager>(manager =>
				{
					listed = User.Find<ListBox>(manager).Items.Cast<string>().ToArray();
					manager.Close();
				});
				User.Menu(form, "Menu", "Downloads").PerformClick();
				Assert.Equal(new[] { running.FileName }, listed);
				// Closed by the user, the manager no longer listens for the queue.
				Assert.Null(Globals.DownloadQueueChanged);
			}
		}

		[Fact]
		public void DownloadFetchesTheSelectedFeedsLatestEpisode()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				Subscribe(DirectoryServer.SampleFeed);
				using (SubscriptionForm form = new SubscriptionForm())
				{
					ShowLoaded(form);
					// The form is disposed right after the click, so the asserts below expect the
					// download to have finished and been reported during the click.
					User.Menu(form, "Download").PerformClick();
				}
				Assert.Equal(new[] { "Download completed." }, screen.Shown);
				Assert.Equal(40960, new System.IO.FileInfo(settings.Dir + "/episode2.mp3").Length);
				PodcastInfo saved = PodcastList.LoadFromXml(settings.ListPath)[0];
				Assert.Equal("Sample Podcast", saved.Name);
				Assert.Equal("Episode 2: Handhelds", saved.EpisodeTitle);
				Assert.Empty(Globals.ActivePodcastDownloaders);
			}
		}

		[Fact]
		public void SearcherFindsRegisteredFeedsAndWalksItsPages()
		{
			using (DirectoryServer server = new DirectoryServer())
			{
				// Registering two feeds in this order is expected to give them the directory IDs 1
				// and 2, which the field search returns.
				new SeriesInfoService().GetSeriesInfo(DirectoryServer.SampleFeed);
				new SeriesInfoService().GetSeriesInfo(server.AddFeed("talk.xml", "Late Talk Show", "One"));
				Searcher searcher = new Searcher();

				NameDescRow[] first = searcher.SearchByKeyword(new[] { "TECHNOLOGY" }, 1, 10);
				Assert.Equal(new[] { "Sample Podcast" }, first.Select(r => r.title));
				// Either word may match, and case is ignored: show matches Late Talk Show and
				// sample matches Sample Podcast.
				NameDescRow[] second = searcher.SearchByField("title", new[] { "show", "sample" }, 1, 10);
				Assert.Equal(new[] { 1, 2 }, second.Select(r => r.podcastID));

				// Searcher keeps its result pages. BackPage at the first page and NextPage at the
				// last give back the same page instead of moving past the ends.
				Assert.Same(second, searcher.CurrentPage());
				Assert.False(searcher.IsFirstPage());
				Assert.Same(first, searcher.BackPage());
				Assert.Same(first, searcher.BackPage());
				Assert.True(searcher.IsFirstPage());
				Assert.Same(second, searcher.NextPage());
				Assert.Same(second, searcher.NextPage());
			}
		}
	}
}
