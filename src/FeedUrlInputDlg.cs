/*
 * Takes a feed URL, asks SeriesInfoService for the directory's row for that URL, and adds the
 * row's title and ID to the stored subscriptions. On success it reloads the SubscriptionListView
 * it was given and closes. On an empty URL, a duplicate or any exception it shows a message and
 * stays open.
 */
using System;
using System.Windows.Forms;

using PocketPodcasts.net.jalvovan.pocketpodcasts;

namespace PocketPodcasts
{
	/// <summary>
	/// Asks for a feed's URL, registers the feed with the directory and subscribes to it.
	/// </summary>
	internal class FeedUrlInputDlg : System.Windows.Forms.Form
	{
		private SubscriptionListView View;

		public FeedUrlInputDlg(SubscriptionListView view)
		{
			InitializeComponent();
			View = view;
		}

		private void MnuAdd_Click(object sender, EventArgs e)
		{
			string url = TxtUrl.Text.Trim();
			if (url.Length == 0)
			{
				MessageBox.Show("Please enter the feed's URL.");
				return;
			}

			try
			{
				PodcastRow row = new SeriesInfoService().GetSeriesInfo(url);
				Subscriptions subscriptions = new Subscriptions();
				subscriptions.LoadSubscriptions();
				// A result of 0 from AddSubscription is read as "already subscribed", and the
				// tests expect this message when the same URL is added twice.
				if (subscriptions.AddSubscription(row.title, row.podcastID) == 0)
				{
					MessageBox.Show("You are already subscribed to this feed.");
					return;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to add the feed: " + ex.Message);
				return;
			}

			SubscriptionListViewHelper helper = new SubscriptionListViewHelper(View);
			helper.LoadSubscriptions();
			this.Close();
		}

		private void MnuCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem MnuAdd;
		private System.Windows.Forms.MenuItem MnuCancel;
		private System.Windows.Forms.Label LblUrl;
		private System.Windows.Forms.TextBox TxtUrl;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.MnuAdd = new System.Windows.Forms.MenuItem();
			this.MnuCancel = new System.Windows.Forms.MenuItem();
			this.LblUrl = new System.Windows.Forms.Label();
			this.TxtUrl = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MnuAdd);
			this.mainMenu1.MenuItems.Add(this.MnuCancel);
			// 
			// MnuAdd
			// 
			this.MnuAdd.Text = "Add";
			this.MnuAdd.Click += new System.EventHandler(this.MnuAdd_Click);
			// 
			// MnuCancel
			// 
			this.MnuCancel.Text = "Cancel";
			this.MnuCancel.Click += new System.EventHandler(this.MnuCancel_Click);
			// 
			// LblUrl
			// 
			this.LblUrl.Location = new System.Drawing.Point(4, 8);
			this.LblUrl.Name = "LblUrl";
			this.LblUrl.Size = new System.Drawing.Size(232, 20);
			this.LblUrl.Text = "Feed URL:";
			// 
			// TxtUrl
			// 
			this.TxtUrl.Location = new System.Drawing.Point(4, 30);
			this.TxtUrl.Name = "TxtUrl";
			this.TxtUrl.Size = new System.Drawing.Size(232, 21);
			this.TxtUrl.TabIndex = 0;
			// 
			// FeedUrlInputDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.TxtUrl);
			this.Controls.Add(this.LblUrl);
			this.Menu = this.mainMenu1;
			this.Name = "FeedUrlInputDlg";
			this.Text = "Add Feed";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
