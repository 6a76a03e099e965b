using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PocketPodcasts.Tests
{
	public class MainScreenTests
	{
		[Fact]
		public void StartShowsEachDownloadedEpisodeNewestFirst()
		{
			using (TempSettings settings = new TempSettings())
			using (Screen screen = new Screen())
			{
				PodcastList list = PodcastList.LoadFromXml(settings.ListPath);
				list.AddItem(settings.Episode("Old", "01 Dec 2026 10:00:00 GMT", true));
				list.AddItem(settings.Episode("New", "05 Dec 2026 10:00:00 GMT", true));
				list.SaveToXml();
				Globals.Load();

				MainForm form = new MainForm();
				PodcastListView view = User.Find<PodcastListView>(form);
				Assert.Equal(new[] { "New", "Old" }, view.Items.Cast<CoolItem>().Select(i => i.Title));
				Assert.Equal("Show", ((CoolItem)view.Items[0]).Description);
				Assert.Empty(screen.Shown);
			}
		}
	}
}
