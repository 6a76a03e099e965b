/*
 * Shows a feed episode's details as read-only text laid out by EpisodeDetailsForm.DetailsText. Its
 * one menu item, Download, passes the stored URL and PodcastInfo to PodcastActions.Download and
 * then closes the form.
 */
using System;
using System.Windows.Forms;

namespace PocketPodcasts
{
	/// <summary>
	/// A feed episode's details, with Download.
	/// </summary>
	public class FeedEpisodeDetailsForm : System.Windows.Forms.Form
	{
		private PodcastInfo Info;
		private Uri Url;

		public FeedEpisodeDetailsForm(PodcastInfo info, Uri url)
		{
			InitializeComponent();
			Info = info;
			Url = url;
			TxtDetails.Text = EpisodeDetailsForm.DetailsText(info);
		}

		private void MnuDownload_Click(object sender, EventArgs e)
		{
			PodcastActions.Download(Url, Info);
			this.Close();
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem MnuDownload;
		private System.Windows.Forms.TextBox TxtDetails;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.MnuDownload = new System.Windows.Forms.MenuItem();
			this.TxtDetails = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MnuDownload);
			// 
			// MnuDownload
			// 
			this.MnuDownload.Text = "Download";
			this.MnuDownload.Click += new System.EventHandler(this.MnuDownload_Click);
			// 
			// TxtDetails
			// 
			this.TxtDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TxtDetails.Multiline = true;
			this.TxtDetails.Name = "TxtDetails";
			this.TxtDetails.ReadOnly = true;
			this.TxtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			// 
			// FeedEpisodeDetailsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.TxtDetails);
			this.Menu = this.mainMenu1;
			this.Name = "FeedEpisodeDetailsForm";
			this.Text = "Episode Details";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
