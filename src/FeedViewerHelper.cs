/*
 * Fills a FeedViewer's list with one row per episode. Episodes already in the downloaded list,
 * matched by title and date, get a gray icon, and the others get the plain one. Each description
 * is cut to 500 characters, stripped of HTML tags and line breaks, then cut to 100 characters.
 */
using System;

using PocketPodcasts.net.jalvovan.pocketpodcasts;


namespace PocketPodcasts
{
	internal class FeedViewerHelper
	{
		private FeedViewer View;

		public FeedViewerHelper(FeedViewer view)
		{
			View = view;
		}

		public void LoadEpisodes()
		{
			View.Items.Clear();
			CoolItem coolItem;
			string description;
			foreach(EpisodeDetails ed in View.Episodes)
			{
				coolItem = new CoolItem();
				if(Globals.DownloadedPodcasts.Contains(ed.Title, ed.Date) == false)
				{
					coolItem.IconResourceString = "PocketPodcasts.feedEpisode.bmp";
				}
				else
				{
					coolItem.IconResourceString = "PocketPodcasts.feedEpisodeGray.bmp";
				}
				coolItem.Title = ed.Title;


				description = StringUtil.StripHTML(ed.Description.Length > 500 ? 
					ed.Description.Substring(0, 500) : ed.Description);

                description = StringUtil.StripNewLines(description);
				if(description.Length > 100)
				{
					description = description.Substring(0, 100);
				}

				coolItem.Description = description;

				View.Items.Add(coolItem);
			}
		}
    }
}
