/*
 * Main window that hosts the list of downloaded podcasts and a menu for details, delete, refresh,
 * feed management and exit. Delete and Details act on the selected podcast, so they are disabled
 * whenever the list is empty and enabled again after a refresh that finds items. The feeds dialog
 * reloads the list as it closes, and a full refresh follows so the menus match the new contents.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PocketPodcasts
{
	public class MainForm : System.Windows.Forms.Form
	{
		private MenuItem[] PodcastMenuItems;

		public MainForm()
		{
			InitializeComponent();
			// Groups the menus that need a selected podcast so they can be switched on and off
			// together.
			PodcastMenuItems = new MenuItem[] { MnuDelete, MnuDetails };
			// Checked right after InitializeComponent builds the list, so a window that opens with
			// no podcasts starts with these menus disabled.
			if (PodcastView.Items.Count == 0)
				GuiUtil.DisableMenuItems(PodcastMenuItems);
		}

		private void MnuDelete_Click(object sender, EventArgs e)
		{
			PodcastView.DeleteSelectedPodcast();
		}

		private void MnuRefresh_Click(object sender, EventArgs e)
		{
			// Globals.Load runs first, so the view rebuilds from freshly loaded shared state
			// rather than from the previous load.
			Globals.Load();
			PodcastView.ReloadItemsAndRepaint();
			if (PodcastView.Items.Count == 0)
				GuiUtil.DisableMenuItems(PodcastMenuItems);
			else
				GuiUtil.EnableMenuItems(PodcastMenuItems);
		}

		private void MnuDetails_Click(object sender, EventArgs e)
		{
			PodcastView.ShowSelectedPodcastDetails();
		}

		private void MnuFeeds_Click(object sender, EventArgs e)
		{
			SubscriptionForm subscriptionForm = new SubscriptionForm();
			// The list is reloaded while the feeds dialog is closing, before ShowDialog returns;
			// the refresh below then loads and reloads once more.
			subscriptionForm.Closing += new CancelEventHandler(PodcastView.ReloadItemsAndRepaint);
			subscriptionForm.ShowDialog();
			// Downloads may have filled an empty list: its menus follow.
			MnuRefresh_Click(sender, e);
		}

		private void MnuExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so this branch runs only if the
			// container is set some other way.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private PodcastListView PodcastView;
		private System.Windows.Forms.MenuItem MnuDetails;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem MnuRefresh;
		private System.Windows.Forms.MenuItem MnuFeeds;
		private System.Windows.Forms.MenuItem MnuDelete;
		private System.Windows.Forms.MenuItem MnuExit;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.MnuDetails = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.MnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.MnuRefresh = new System.Windows.Forms.MenuItem();
			this.MnuFeeds = new System.Windows.Forms.MenuItem();
			this.PodcastView = new PocketPodcasts.PodcastListView();
			this.MnuExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MnuDetails);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// MnuDetails
			// 
			this.MnuDetails.Text = "Details";
			this.MnuDetails.Click += new System.EventHandler(this.MnuDetails_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.MnuDelete);
			this.menuItem2.MenuItems.Add(this.menuItem6);
			this.menuItem2.MenuItems.Add(this.MnuRefresh);
			this.menuItem2.MenuItems.Add(this.MnuFeeds);
			this.menuItem2.MenuItems.Add(this.MnuExit);
			this.menuItem2.Text = "Menu";
			// 
			// MnuDelete
			// 
			this.MnuDelete.Text = "Delete";
			this.MnuDelete.Click += new System.EventHandler(this.MnuDelete_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// MnuRefresh
			// 
			this.MnuRefresh.Text = "Refresh";
			this.MnuRefresh.Click += new System.EventHandler(this.MnuRefresh_Click);
			// 
			// MnuFeeds
			// 
			this.MnuFeeds.Text = "Feeds...";
			this.MnuFeeds.Click += new System.EventHandler(this.MnuFeeds_Click);
			// 
			// PodcastView
			// 
			this.PodcastView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PodcastView.Location = new System.Drawing.Point(0, 0);
			this.PodcastView.Name = "PodcastView";
			this.PodcastView.Size = new System.Drawing.Size(240, 268);
			this.PodcastView.TabIndex = 0;
			this.PodcastView.Text = "podcastListView1";
			// 
			// MnuExit
			// 
			this.MnuExit.Text = "Exit";
			this.MnuExit.Click += new System.EventHandler(this.MnuExit_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.PodcastView);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "Downloaded Podcasts";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
