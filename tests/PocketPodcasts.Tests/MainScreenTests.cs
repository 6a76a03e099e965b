/*
 * Tests the main screen, a MainForm with its PodcastListView, against a throwaway download folder
 * and list from TempSettings: the start-up listing, Play, Details, Delete, Refresh, the Feeds
 * screen and Exit. Newer and Older are two dates four days apart, so saved episodes sort in a
 * known order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PocketPodcasts.Tests
{
	public class MainScreenTests
	{
		private const string Newer = "05 Dec 2026 10:00:00 GMT";
		private const string Older = "01 Dec 2026 10:00:00 GMT";

		private static string[] Titles(CoolListView view)
		{
			return view.Items.Cast<CoolItem>().Select(i => i.Title).ToArray();
		}

		private static string[] SavedTitles(TempSettings settings)
		{
			return PodcastList.LoadFromXml(settings.ListPath).PodcastInfo.Select(p => p.EpisodeTitle).ToArray();
		}

		[Fact]
		public void StartShowsEachDownloadedEpisodeNewestFirstOrTheEmptyListMessage()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			{
				using (MainForm form = new MainForm())
				{
					Assert.Empty(User.Find<PodcastListView>(form).Items);
					Assert.StartsWith("No podcasts available.", screen.Shown.Single());
					Assert.False(User.Menu(form, "Details").Enabled);
				}

				PodcastList list = PodcastList.LoadFromXml(settings.ListPath);
				// The episodes are added oldest first on purpose: AddItem sorts, so the saved file
				// should list New before Old.
				list.AddItem(settings.Episode("Old", Older, true));
				list.AddItem(settings.Episode("New", Newer, true));
				list.SaveToXml();
				// The list above was saved from its own PodcastList while the form reads
				// Globals.DownloadedPodcasts, so Globals is loaded again before the second form is
				// built.
				Globals.Load();
				using (MainForm form = new MainForm())
				{
					PodcastListView view = User.Find<PodcastListView>(form);
					Assert.Equal(new[] { "New", "Old" }, Titles(view));
					Assert.Equal("Show", ((CoolItem)view.Items[0]).Description);
					// The only message shown is the first form's empty-list message; a non-empty
					// list shows none.
					Assert.Single(screen.Shown);
				}
			}
		}

		[Fact]
		public void PlayHandsTheSelectedFileToThePlayerAndReportsAMissingOne()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			{
				PodcastInfo present = settings.Episode("Present", Newer, true);
				settings.Save(present, settings.Episode("Missing", Older, false));
				string played = Path.Combine(settings.Dir, "played");
				// An xdg-open script placed first on PATH writes its first argument to the played
				// file, so the test can see which path Play opened.
				File.WriteAllText(Path.Combine(settings.Dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + played + "\n");
				Process.Start("chmod", "+x " + Path.Combine(settings.Dir, "xdg-open")).WaitForExit();
				string path = Environment.GetEnvironmentVariable("PATH");
				Environment.SetEnvironmentVariable("PATH", settings.Dir + ":" + path);
				try
				{
					using (MainForm form = new MainForm())
					{
						form.Show();
						PodcastListView view = User.Find<PodcastListView>(form);
						User.Press(view, Keys.Return);
						// Playing happens outside this process, so the test waits until the script
						// has written the file.
						Screen.WaitFor(() => File.Exists(played) && File.ReadAllText(played).Length > 0);
						// Backslashes become slashes before the comparison, since the stored
						// FilePath may use Windows separators.
						Assert.Equal(present.FilePath.Replace('\\', '/'), File.ReadAllText(played).Trim());

						// The tap selects row 1, Missing, whose file does not exist, so the
						// expected result is File not found.
						User.Tap(view, 40);
						Assert.Equal(1, view.SelectedItemIndex);
						Assert.Equal(new[] { "File not found" }, screen.Shown);
					}
				}
				finally
				{
					// PATH is restored even when an assert fails, so the script does not affect
					// later tests.
					Environment.SetEnvironmentVariable("PATH", path);
				}
			}
		}

		[Fact]
		public void DetailsShowTheEpisodeAndItsDeleteDeletesIt()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			{
				PodcastInfo present = settings.Episode("Present", Newer, true);
				settings.Save(present, settings.Episode("Other", Older, true));
				string shown = null;
				screen.On<EpisodeDetailsForm>(details =>
				{
					shown = User.Find<TextBox>(details).Text;
					// The text is read before Delete is pressed, because Delete closes the form.
					User.Menu(details, "Delete").PerformClick();
				});
				using (MainForm form = new MainForm())
				{
					form.Show();
					User.Menu(form, "Details").PerformClick();

					Assert.Equal("Show\r\n" + Newer + "\r\n\r\nPresent\r\n\r\nAbout Present", shown);
					Assert.False(File.Exists(present.FilePath));
					Assert.Equal(new[] { "Other" }, SavedTitles(settings));
					Assert.Equal(new[] { "Other" }, Titles(User.Find<PodcastListView>(form)));
				}
			}
		}

		[Fact]
		public void DeleteAsksThenRemovesFileAndEntryButKeepsAnEntryWhoseFileIsMissing()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			{
				PodcastInfo present = settings.Episode("Present", Newer, true);
				settings.Save(present, settings.Episode("Missing", Older, false));
				using (MainForm form = new MainForm())
				{
					form.Show();
					PodcastListView view = User.Find<PodcastListView>(form);
					// The first Delete is answered No and should leave the file in place.
					screen.Answer = DialogResult.No;
					User.Menu(form, "Menu", "Delete").PerformClick();
					Assert.True(File.Exists(present.FilePath));

					screen.Answer = DialogResult.Yes;
					User.Menu(form, "Menu", "Delete").PerformClick();
					Assert.False(File.Exists(present.FilePath));
					Assert.Equal(new[] { "Missing" }, SavedTitles(settings));
					Assert.Equal(new[] { "Missing" }, Titles(view));

					// The remaining entry has no file: its Delete still asks for confirmation,
					// then reports File not found. and keeps the entry.
					view.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Delete").PerformClick();
					// There are three confirmations: the No, the Yes, and the context-menu Delete
					// on Missing.
					Assert.Equal(new[] { "Delete Podcast?", "Delete Podcast?", "Delete Podcast?", "File not found." }, screen.Shown);
					Assert.Equal(new[] { "Missing" }, SavedTitles(settings));
				}
			}
		}

		[Fact]
		public void RefreshReloadsFeedsOpensTheFeedsScreenAndExitCloses()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			using (MainForm form = new MainForm())
			{
				form.Show();
				settings.Save(settings.Episode("Later", Newer, true));
				User.Menu(form, "Menu", "Refresh").PerformClick();
				Assert.Equal(new[] { "Later" }, Titles(User.Find<PodcastListView>(form)));
				Assert.True(User.Menu(form, "Menu", "Delete").Enabled);

				bool feedsShown = false;
				screen.On<SubscriptionForm>(feeds => { feedsShown = true; feeds.Close(); });
				// An empty list is saved before Feeds is opened, so the main list coming back
				// empty shows that it is reloaded on return.
				settings.Save();
				User.Menu(form, "Menu", "Feeds...").PerformClick();
				Assert.True(feedsShown);
				Assert.Empty(User.Find<PodcastListView>(form).Items);
				Assert.False(User.Menu(form, "Details").Enabled);

				User.Menu(form, "Menu", "Exit").PerformClick();
				Assert.True(form.IsDisposed);
			}
		}
	}
}
