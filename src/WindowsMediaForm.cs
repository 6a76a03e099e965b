/*
 * Form with Stop and player menus that stops playback through the assigned PodcastPlayer.
 * StartWatching arms a one-second timer. If the form neither regains focus nor has its player menu
 * clicked within that second, the tick stops playback and disposes the form. Player must be set
 * before any menu, close or tick handler runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace PocketPodcasts
{
	public class WindowsMediaForm : Form
	{
		PodcastPlayer player;
		MenuItem MnuStop;
		private MenuItem PlayerMenuItem;
		private System.Windows.Forms.Timer CallEmTimer;
		MainMenu menu;

		public WindowsMediaForm()
		{
			InitializeComponent();
			this.Closing  += new CancelEventHandler(OnClosing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Regaining focus disarms the timer, which cancels the pending stop.
			this.GotFocus +=new EventHandler(OnGotFocus);
		}

		private void OnGotFocus(object sender, EventArgs e)
		{
			this.CallEmTimer.Enabled=false;
		}

		private void MnuStop_Click(object sender, EventArgs e)
		{
			player.StopWindowsMedia(true);
		}

		private void PlayerMenuItem_Click(object sender, EventArgs e)
		{
			// Clicking the player menu also cancels the pending stop.
			this.CallEmTimer.Enabled=false;
		}
		private void OnClosing(Object sender, CancelEventArgs e)
		{
			// Playback is stopped and the form disposed, and then the close is cancelled, so
			// teardown happens here rather than through the normal close path.
			player.StopWindowsMedia(true);
			this.Dispose();
			e.Cancel=true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.menu = new System.Windows.Forms.MainMenu();

			PlayerMenuItem = new MenuItem();
			MnuStop = new MenuItem();
			MnuStop.Text = "Stop";
			MnuStop.Click+=new EventHandler(this.MnuStop_Click);


			PlayerMenuItem.Text = "Windows Media Windows";
			PlayerMenuItem.Click+=new EventHandler(this.PlayerMenuItem_Click);

			// WindowsMediaForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 267);
			this.Name = "WindowsMediaForm";
			this.Text = "Windows Media Player";
			this.Menu = this.menu;
			this.menu.MenuItems.Add(PlayerMenuItem);
			this.menu.MenuItems.Add(MnuStop);
			this.CallEmTimer = new System.Windows.Forms.Timer();
			this.CallEmTimer.Interval = 1000;
			this.CallEmTimer.Tick += new System.EventHandler(this.CallEm);
		}
		#endregion

		public PodcastPlayer Player
		{
			get { return player; }
			set { player = value; }
		}

		private void CallEm(object sender, System.EventArgs e)
		{
			try {
				// The finally block disarms the timer and disposes the form even when stopping
				// throws, so a failed stop cannot fire again on the next tick.
				player.StopWindowsMedia(true);
			} finally {
				this.CallEmTimer.Enabled=false;
				this.Dispose();
			}
		}

		public void StartWatching() {
			CallEmTimer.Enabled=true;
		}

		public void StopWatching() {
			CallEmTimer.Enabled=false;
		}
	}

}
