/*
 * Holds the downloaded episodes in one array, which XmlSerializer reads and writes as PodcastInfo
 * elements, and keeps the path the list was loaded from for SaveToXml(). AddItem and RemoveItem
 * lock the list, build a new array and swap it in, so a loop already running over the old array,
 * as in Contains, keeps seeing that array unchanged.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace PocketPodcasts
{
	/// <summary>
	/// The downloaded episodes, newest first, kept in an XML file of PodcastInfo elements.
	/// </summary>
	public class PodcastList
	{
		[XmlElement("PodcastInfo")]
		public PodcastInfo[] PodcastInfo = new PodcastInfo[0];

		private string xmlLoc;

		public PodcastInfo this[int index]
		{
			get { return PodcastInfo[index]; }
		}

		/// <summary>
		/// A missing file gives an empty list that saves to the same path.
		/// </summary>
		public static PodcastList LoadFromXml(string path)
		{
			PodcastList list = new PodcastList();
			if (File.Exists(path))
			{
				using (TextReader r = new StreamReader(path))
				{
					list = (PodcastList)new XmlSerializer(typeof(PodcastList)).Deserialize(r);
				}
				// Puts an empty array back if reading left it null, so callers can always loop
				// over PodcastInfo.
				if (list.PodcastInfo == null)
				{
					list.PodcastInfo = new PodcastInfo[0];
				}
			}
			list.xmlLoc = path;
			return list;
		}

		public void SaveToXml(string path)
		{
			lock (this)
			{
				using (TextWriter w = new StreamWriter(path))
				{
					new XmlSerializer(typeof(PodcastList)).Serialize(w, this);
				}
			}
		}

		public void SaveToXml()
		{
			SaveToXml(xmlLoc);
		}

		public void AddItem(PodcastInfo info)
		{
			lock (this)
			{
				ArrayList items = new ArrayList(PodcastInfo);
				items.Add(info);
				// PodcastInfo sorts newest first.
				items.Sort();
				PodcastInfo = (PodcastInfo[])items.ToArray(typeof(PodcastInfo));
			}
		}

		public void RemoveItem(PodcastInfo info)
		{
			lock (this)
			{
				ArrayList items = new ArrayList(PodcastInfo);
				// ArrayList.Remove drops only the first entry that Equals info; when none matches,
				// the same entries are written back.
				items.Remove(info);
				PodcastInfo = (PodcastInfo[])items.ToArray(typeof(PodcastInfo));
			}
		}

		public bool Contains(string episodeTitle, string pubDate)
		{
			foreach (PodcastInfo info in PodcastInfo)
			{
				if (info.EpisodeTitle == episodeTitle && info.PubDate == pubDate)
				{
					return true;
				}
			}
			return false;
		}
	}
}
