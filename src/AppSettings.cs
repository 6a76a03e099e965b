using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace PocketPodcasts
{
	/// <summary>
	/// Where downloads and the downloaded list live: from AppSettings.xml beside the program when it
	/// is there, else the Podcasts folder in the user's documents.
	/// </summary>
	public class AppSettings
	{
		public string DownloadedPodcastDir;
		public string DownloadedPodcastListXmlLoc;

		public void Read()
		{
			string settingsFile = Path.Combine(
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "AppSettings.xml");

			if (File.Exists(settingsFile))
			{
				using (TextReader r = new StreamReader(settingsFile))
				{
					AppSettings stored = (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(r);
					DownloadedPodcastDir = stored.DownloadedPodcastDir;
					DownloadedPodcastListXmlLoc = stored.DownloadedPodcastListXmlLoc;
				}
			}
			else
			{
				DownloadedPodcastDir = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Podcasts");
				DownloadedPodcastListXmlLoc = Path.Combine(DownloadedPodcastDir, "DownloadedPodcasts.xml");
			}

			Directory.CreateDirectory(DownloadedPodcastDir);
		}
	}
}
