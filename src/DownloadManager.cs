/*
 * Shows a dialog listing the file names of the active podcast downloads and keeps it current. On
 * load it subscribes to the global DownloadQueueChanged event, and each notification is marshalled
 * onto the form's thread with Invoke. The list is then rebuilt from
 * Globals.ActivePodcastDownloaders, and the dialog unsubscribes and closes itself once that
 * collection is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PocketPodcasts
{
	public class DownloadManager : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox DownloadList;
		private System.Windows.Forms.Label lbHeader;

		public DownloadManager()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Fills the list before subscribing, so the dialog opens with the current downloads
			// even before the forced rebuild below runs.
			foreach (PodcastDownloader2 downloader in Globals.ActivePodcastDownloaders)
			{
				DownloadList.Items.Add(downloader.FileName);
			}
			Globals.DownloadQueueChanged += new DownloadQueueChangedEvent(OnDownloadQueueChanged);

			DownloadQueueChangedMarshaler del = new DownloadQueueChangedMarshaler(OnDownloadQueueChangedCall);
			// Runs the handler once with null event data, so a queue that emptied before the
			// subscription took effect still closes the dialog; the handler never reads its
			// arguments.
			this.Invoke(del, new object[] { this, null });
		}

		protected override void OnClosed(EventArgs e)
		{
			// Closed by the user while downloads run: their later changes must not reach this form.
			Globals.DownloadQueueChanged -= new DownloadQueueChangedEvent(OnDownloadQueueChanged);
			base.OnClosed(e);
		}

		private void OnDownloadQueueChanged(object sender, DownloadQueueChangedEventArgs e)
		{
			DownloadQueueChangedMarshaler del = new DownloadQueueChangedMarshaler(OnDownloadQueueChangedCall);
			// Invoke blocks the raising thread until the handler has run on the thread that owns
			// the form, so the list box is touched only from that thread.
			this.Invoke(del, new object[] { sender, e });
		}

		private delegate void DownloadQueueChangedMarshaler(object sender, DownloadQueueChangedEventArgs e);
		public void OnDownloadQueueChangedCall(object sender, DownloadQueueChangedEventArgs e)
		{
			// Refilled from the active list, so a finished download leaves it.
			DownloadList.Items.Clear();
			foreach (PodcastDownloader2 downloader in Globals.ActivePodcastDownloaders)
			{
				// Skips a file name already listed, so two downloaders with the same file name
				// show as one entry.
				if (!DownloadList.Items.Contains(downloader.FileName))
					DownloadList.Items.Add(downloader.FileName);
			}

			this.Refresh();

			if (Globals.ActivePodcastDownloaders.Count == 0)
			{
				// Removing a handler that is no longer attached does nothing, so the second
				// removal in OnClosed after this Close is harmless.
				Globals.DownloadQueueChanged -= new DownloadQueueChangedEvent(OnDownloadQueueChanged);
				this.Close();
			}
		}


		#region Windows Form Designer generated code

		private System.Windows.Forms.MainMenu mainMenu1;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.lbHeader = new System.Windows.Forms.Label();
			this.DownloadList = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// lbHeader
			// 
			this.lbHeader.Location = new System.Drawing.Point(0, 0);
			this.lbHeader.Name = "lbHeader";
			this.lbHeader.Size = new System.Drawing.Size(232, 24);
			this.lbHeader.Text = "Current Downloads";
			this.lbHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DownloadList
			// 
			this.DownloadList.Location = new System.Drawing.Point(0, 24);
			this.DownloadList.Name = "DownloadList";
			this.DownloadList.Size = new System.Drawing.Size(232, 244);
			// 
			// DownloadManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(232, 268);
			this.Controls.Add(this.DownloadList);
			this.Controls.Add(this.lbHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "DownloadManager";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
