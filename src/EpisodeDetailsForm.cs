/*
 * Shows one downloaded episode as read-only text and lets the user delete it. The constructor
 * fills the box through DetailsText, which FeedEpisodeDetailsForm also uses, and Delete passes the
 * stored PodcastInfo to PodcastActions.Delete and then closes the form.
 */
using System;
using System.Windows.Forms;

namespace PocketPodcasts
{
	/// <summary>
	/// A downloaded episode's details, with Delete.
	/// </summary>
	public class EpisodeDetailsForm : System.Windows.Forms.Form
	{
		private PodcastInfo Info;

		public EpisodeDetailsForm(PodcastInfo info)
		{
			// InitializeComponent must run first because it creates TxtDetails; filling the text
			// before it would throw a NullReferenceException.
			InitializeComponent();
			Info = info;
			TxtDetails.Text = DetailsText(info);
		}

		/// <summary>
		/// Series, date, episode title and the description without tags, as plain text.
		/// </summary>
		internal static string DetailsText(PodcastInfo info)
		{
			return info.Name + "\r\n" + info.PubDate + "\r\n\r\n" + info.EpisodeTitle + "\r\n\r\n"
				+ StringUtil.StripHTML(info.Description);
		}

		private void MnuDelete_Click(object sender, EventArgs e)
		{
			PodcastActions.Delete(Info);
			this.Close();
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem MnuDelete;
		private System.Windows.Forms.TextBox TxtDetails;

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.MnuDelete = new System.Windows.Forms.MenuItem();
			this.TxtDetails = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MnuDelete);
			// 
			// MnuDelete
			// 
			this.MnuDelete.Text = "Delete";
			this.MnuDelete.Click += new System.EventHandler(this.MnuDelete_Click);
			// 
			// TxtDetails
			// 
			this.TxtDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TxtDetails.Multiline = true;
			this.TxtDetails.Name = "TxtDetails";
			this.TxtDetails.ReadOnly = true;
			this.TxtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			// 
			// EpisodeDetailsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.TxtDetails);
			this.Menu = this.mainMenu1;
			this.Name = "EpisodeDetailsForm";
			this.Text = "Episode Details";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
