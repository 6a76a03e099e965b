namespace PocketPodcasts
{
	/// <summary>
	/// Fills the downloaded list, one item per entry of Globals.DownloadedPodcasts in its order.
	/// </summary>
	internal class PodcastListViewHelper
	{
		public static void LoadPodcasts(PodcastListView view)
		{
			foreach (PodcastInfo info in Globals.DownloadedPodcasts.PodcastInfo)
			{
				CoolItem item = new CoolItem();
				item.IconResourceString = "PocketPodcasts.feedEpisode.bmp";
				item.Title = info.EpisodeTitle;
				item.Description = info.Name;
				view.Items.Add(item);
			}
		}
	}
}
