/*
 * Feeds dialog that shows the subscribed feeds and offers adding a feed, refreshing, deleting,
 * downloading the selected feed's latest episode and opening the download list. Delete and
 * Download act on a selected subscription, so EnableAppropriateMenus turns them off whenever the
 * list is empty. Adding, refreshing and deleting call EnableAppropriateMenus afterwards, because
 * each of them can change the count.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PocketPodcasts
{
	public class SubscriptionForm : System.Windows.Forms.Form
	{
		private MenuItem[] SubscriptionActionMenus;

		public SubscriptionForm()
		{
			InitializeComponent();
			SubscriptionActionMenus = new MenuItem[] { MnuDelete, MnuDownloadLatestEpisode };
			// First check, using whatever the list holds right after construction; OnLoad checks
			// again.
			EnableAppropriateMenus();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The list loads its subscriptions once its handle exists, after the constructor's check.
			EnableAppropriateMenus();
		}

		public void EnableAppropriateMenus()
		{
			// An empty list disables both action menus and stops here; any item enables both.
			if (SubscriptionView.Items.Count == 0)
			{
				GuiUtil.DisableMenuItems(SubscriptionActionMenus);
				return;
			}
			GuiUtil.EnableMenuItems(SubscriptionActionMenus);
		}

		private void MnuAddFeed_Click(object sender, EventArgs e)
		{
			// Adding is refused while subscriptions are still loading, and the user is told to
			// wait instead.
			if (SubscriptionView.CheckIfAllLoaded())
			{
				// The input dialog is given the list view; the menus are re-checked and the list
				// repainted after the modal dialog closes, when the list may have grown.
				FeedUrlInputDlg inputDlg = new FeedUrlInputDlg(SubscriptionView);
				inputDlg.ShowDialog();
				EnableAppropriateMenus();
				SubscriptionView.Refresh();
				return;
			}
			MessageBox.Show(SubscriptionListViewHelper.UserWaitUntilLoadedMsg);
		}

		private void MnuRefresh_Click(object sender, EventArgs e)
		{
			// A new helper is created for each refresh and reloads the view's subscriptions before
			// the menus are re-checked.
			SubscriptionListViewHelper helper = new SubscriptionListViewHelper(SubscriptionView);
			helper.LoadSubscriptions();
			EnableAppropriateMenus();
			SubscriptionView.Refresh();
		}

		private void MnuDelete_Click(object sender, EventArgs e)
		{
			SubscriptionView.DeleteSelectedItem();
			EnableAppropriateMenus();
		}

		private void MnuDownloadLatestEpisode_Click(object sender, EventArgs e)
		{
			SubscriptionView.DownloadSelectedLatestEpisode();
		}

		private void MnuDownloads_Click(object sender, EventArgs e)
		{
			// The download list opens only while downloads are active; with none it would close
			// itself at once, so a message is shown instead.
			if (Globals.ActivePodcastDownloaders.Count > 0)
			{
				DownloadManager downloadManager = new DownloadManager();
				downloadManager.ShowDialog();
				return;
			}
			MessageBox.Show("No active downloads.");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private SubscriptionListView SubscriptionView;
		private System.Windows.Forms.MenuItem MnuDownloadLatestEpisode;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem MnuAddFeed;
		private System.Windows.Forms.MenuItem MnuRefresh;
		private System.Windows.Forms.MenuItem MnuDelete;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem MnuDownloads;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.MnuDownloadLatestEpisode = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.MnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.MnuAddFeed = new System.Windows.Forms.MenuItem();
			this.MnuDownloads = new System.Windows.Forms.MenuItem();
			this.MnuRefresh = new System.Windows.Forms.MenuItem();
			this.SubscriptionView = new PocketPodcasts.SubscriptionListView();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MnuDownloadLatestEpisode);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// MnuDownloadLatestEpisode
			// 
			this.MnuDownloadLatestEpisode.Text = "Download";
			this.MnuDownloadLatestEpisode.Click += new System.EventHandler(this.MnuDownloadLatestEpisode_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.MnuDelete);
			this.menuItem2.MenuItems.Add(this.menuItem3);
			this.menuItem2.MenuItems.Add(this.MnuAddFeed);
			this.menuItem2.MenuItems.Add(this.MnuDownloads);
			this.menuItem2.MenuItems.Add(this.MnuRefresh);
			this.menuItem2.Text = "Menu";
			// 
			// MnuDelete
			// 
			this.MnuDelete.Text = "Delete";
			this.MnuDelete.Click += new System.EventHandler(this.MnuDelete_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// MnuAddFeed
			// 
			this.MnuAddFeed.Text = "Add Feed";
			this.MnuAddFeed.Click += new System.EventHandler(this.MnuAddFeed_Click);
			// 
			// MnuDownloads
			// 
			this.MnuDownloads.Text = "Downloads";
			this.MnuDownloads.Click += new System.EventHandler(this.MnuDownloads_Click);
			// 
			// MnuRefresh
			// 
			this.MnuRefresh.Text = "Refresh";
			this.MnuRefresh.Click += new System.EventHandler(this.MnuRefresh_Click);
			// 
			// SubscriptionView
			// 
			this.SubscriptionView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SubscriptionView.Location = new System.Drawing.Point(0, 0);
			this.SubscriptionView.Name = "SubscriptionView";
			this.SubscriptionView.Size = new System.Drawing.Size(240, 268);
			this.SubscriptionView.TabIndex = 0;
			// 
			// SubscriptionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.SubscriptionView);
			this.Menu = this.mainMenu1;
			this.Name = "SubscriptionForm";
			this.Text = "Feeds";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
