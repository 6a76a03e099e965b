using System;

namespace PocketPodcasts
{
	/// <summary>
	/// Raised through Globals.DownloadQueueChanged when a download leaves the active list.
	/// </summary>
	public delegate void DownloadQueueChangedEvent(object sender, DownloadQueueChangedEventArgs e);

	public class DownloadQueueChangedEventArgs : EventArgs
	{
	}
}
