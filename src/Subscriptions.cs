/*
 * Keeps the subscribed podcasts, keyed by podcast ID, in memory and in Subscriptions.xml in the
 * download folder. LoadSubscriptions must run before the other members, since it creates the list;
 * it then replaces that list with the file's contents when the file can be read. Adding or
 * removing a subscription rewrites the whole file.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;


namespace PocketPodcasts
{
	public class Subscriptions
	{
		private ArrayList SubscriptionList;
		private string xmlLoc;

		public Subscriptions()
		{
			// Needs Globals.Load to have run, since the folder comes from the settings.
			xmlLoc = Globals.AppSettings.DownloadedPodcastDir + "\\Subscriptions.xml";
		}

		public void LoadSubscriptions()
		{
			SubscriptionList = new ArrayList();
			ReadXml(xmlLoc);
		}

		/// <summary>
		/// Returns 1 when added, with autoDownload on, and 0 when the ID is already subscribed, so
		/// IDs stay unique.
		/// </summary>
		public int AddSubscription(string podcastTitle, int podcastID)
		{
			if(IsSubscribed(podcastID) == false)
			{
				SubscriptionInfo si = new SubscriptionInfo();
				si.podcastTitle = podcastTitle;
				si.podcastID = podcastID;
				si.autoDownload = true;
				SubscriptionList.Add(si);
				StoreSubscriptions();
				return 1;
			}
			else
			{
				return 0;
			}
		}

		public bool RemoveSubscription(int podcastID)
		{
			foreach(SubscriptionInfo si in SubscriptionList)
			{
				if(si.podcastID == podcastID)
				{
					// The method returns right after the removal, so the enumerator is never
					// advanced over the changed list.
					SubscriptionList.Remove(si);
					StoreSubscriptions();
					return true;
				}
			}

			return false;
		}

		public bool IsSubscribed(int podcastID)
		{
			foreach(SubscriptionInfo si in SubscriptionList)
			{
				if(si.podcastID == podcastID)
				{
					return true;
				}
			}

			return false;
		}

		public void StoreSubscriptions()
		{
			WriteXml(SubscriptionList);
		}

		public int Count
		{
			get { return SubscriptionList.Count; }
		}

		/// <summary>
		/// The getter returns a new array, so changing that array leaves the list alone; the setter
		/// replaces the contents but does not save them.
		/// </summary>
		public SubscriptionInfo[] Items
		{
			get
			{
				SubscriptionInfo[] subscriptionInfo = new SubscriptionInfo[SubscriptionList.Count];
				SubscriptionList.CopyTo(subscriptionInfo);
				return subscriptionInfo;
			}

			set
			{
				if(value == null)
					return;
				SubscriptionList.Clear();
				foreach(SubscriptionInfo si in value)
				{
					SubscriptionList.Add(si);
				}
			}
		}

		#region Xml Serialization

		private bool WriteXml(ArrayList SubscriptionList)
		{
			try
			{
				if(SubscriptionList != null)
				{
					// The ArrayList is written with SubscriptionInfo as a known element type;
					// ReadXml uses the same setup to read it back.
					XmlSerializer xser = new XmlSerializer(typeof(ArrayList), new Type[] {typeof(SubscriptionInfo)});

					using (TextWriter w = new StreamWriter(xmlLoc))
					{
						xser.Serialize(w, SubscriptionList);
					}
					return true;
				}
				return false;
			}
			catch
			{
				// Any write failure returns false instead of throwing, and StoreSubscriptions
				// ignores the result.
				return false;
			}
		}

		private bool ReadXml(string xmlLoc)
		{
			if(File.Exists(xmlLoc))
			{
				XmlSerializer xser = new XmlSerializer(typeof(ArrayList), new Type[] {typeof(SubscriptionInfo)});
                

				TextReader r = new StreamReader(xmlLoc);
				try
				{
					// If reading fails, the list created by LoadSubscriptions stays empty.
					SubscriptionList = (ArrayList) xser.Deserialize(r);
				}
				catch
				{
					r.Close();
					return false;
				}
				r.Close();
				return true;
			}
			return false;
		}

		#endregion
	}
}
