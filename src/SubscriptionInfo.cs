/*
 * Plain record of one subscription: its ID, title and auto-download flag.
 */
namespace PocketPodcasts
{
	public class SubscriptionInfo
	{
		public SubscriptionInfo()
		{
		}

		public int podcastID;
		public string podcastTitle;
		public bool autoDownload;
	}
}
