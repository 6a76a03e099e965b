/*
 * Tests one feed's episode list (FeedViewer) as it opens from the Feeds screen. TempSettings gives
 * a throwaway download folder and list, DirectoryServer gives the directory and the feed files,
 * and the screen.On handlers are registered before the tap or key press that shows their form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PocketPodcasts.Tests
{
	public class FeedViewerTests
	{
		[Fact]
		public void TappingAFeedOpensItsEpisodesGreyingDownloadedOnesAndEnterShowsDetails()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				// Saving the sample feed's first episode marks it as downloaded. The expected
				// icons grey it in second place, after the newer Episode 2.
				PodcastInfo downloaded = settings.Episode("Episode 1: Welcome", "Tue, 01 Dec 2026 10:00:00 +0000", true);
				settings.Save(downloaded);
				FeedsScreenTests.Subscribe(DirectoryServer.SampleFeed);
				string[] icons = null;
				string details = null;
				screen.On<Form>(feed =>
				{
					FeedViewer viewer = User.Find<FeedViewer>(feed);
					icons = viewer.Items.Cast<CoolItem>().Select(i => i.IconResourceString).ToArray();
					User.Press(viewer, Keys.Return);
					feed.Close();
				});
				screen.On<FeedEpisodeDetailsForm>(form =>
				{
					details = User.Find<TextBox>(form).Text;
					form.Close();
				});
				using (SubscriptionForm form = new SubscriptionForm())
				{
					// The tap falls on the first row, the only feed, which opens its episodes in
					// the plain Form that the handler above deals with.
					User.Tap(FeedsScreenTests.ShowLoaded(form), 10);
				}

				Assert.Equal(new[] { "PocketPodcasts.feedEpisode.bmp", "PocketPodcasts.feedEpisodeGray.bmp" }, icons);
				Assert.Equal("Sample Podcast\r\nTue, 08 Dec 2026 10:00:00 +0000\r\n\r\nEpisode 2: Handhelds\r\n\r\n"
					+ "Carrying podcasts everywhere.", details);

				// A feed without episodes: Enter opens nothing.
				User.Press(new FeedViewer(new EpisodeDetails[0], "Empty"), Keys.Return);
			}
		}

		[Fact]
		public void DownloadsFromDetailsAndTapAndHoldAreAddedAndAFailedOneIsNot()
		{
			using (TempSettings settings = new TempSettings())
			using (DirectoryServer server = new DirectoryServer())
			using (Screen screen = new Screen())
			{
				// The feed gets the episodes Here and Gone but only Here.mp3 is written, so the
				// download of Gone is expected to fail with a 404.
				string feed = server.AddFeed("radio.xml", "Radio", "Here", "Gone");
				File.WriteAllText(Path.Combine(server.WebDir, "Here.mp3"), "sound");
				EpisodeDetails[] episodes = new DetailsService().GetDetails(FeedsScreenTests.Subscribe(feed));
				screen.On<FeedEpisodeDetailsForm>(details => User.Menu(details, "Download").PerformClick());
				using (Form host = new Form())
				{
					FeedViewer viewer = new FeedViewer(episodes, "Radio");
					viewer.Dock = DockStyle.Fill;
					host.Controls.Add(viewer);
					host.Show();

					User.Press(viewer, Keys.Return);
					Assert.Equal("sound", File.ReadAllText(Path.Combine(settings.Dir, "Here.mp3")));
					Assert.True(PodcastList.LoadFromXml(settings.ListPath).Contains("Here", episodes[0].Date));

					// The right tap on the second row, Gone, opens the context menu whose Download
					// item is clicked next.
					User.Tap(viewer, 40, MouseButtons.Right);
					viewer.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Download").PerformClick();
					// After that download the viewer's host form is expected to be closed or
					// hidden.
					Assert.True(host.IsDisposed || !host.Visible);
				}

				Assert.Equal(new[] { "Download completed.",
					"Download failed: The remote server returned an error: (404) Not Found." }, screen.Shown);
				Assert.Equal(new[] { "Here" }, PodcastList.LoadFromXml(settings.ListPath).PodcastInfo.Select(p => p.EpisodeTitle));
				Assert.Empty(Globals.ActivePodcastDownloaders);
			}
		}
	}
}
