/*
 * Holds application-wide state: settings, the downloaded podcast list, active downloaders and a
 * download-queue event. Load must run first, since it reads the settings and then loads the list
 * from the path they give.
 */
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

using PocketPodcasts.net.jalvovan.pocketpodcasts;



namespace PocketPodcasts
{
	public static class Globals
	{
		public static PodcastList DownloadedPodcasts;		
		public static AppSettings AppSettings;
		public static ArrayList ActivePodcastDownloaders = new ArrayList();
		public static DownloadQueueChangedEvent DownloadQueueChanged;

		public static void Load()
		{
			AppSettings = new AppSettings();
			AppSettings.Read();

			DownloadedPodcasts = PodcastList.LoadFromXml(Globals.AppSettings.DownloadedPodcastListXmlLoc);
		}
	}


}
