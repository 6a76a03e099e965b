using System;
using System.Windows.Forms;

namespace PocketPodcasts
{
	/// <summary>
	/// The subscribed feeds; item i matches PodcastIDs[i] and Episodes[i], which stays null until
	/// that feed has loaded.
	/// </summary>
	internal class SubscriptionListView : CoolListView
	{
		public bool AllLoaded;
		public EpisodeDetails[][] Episodes = new EpisodeDetails[0][];
		public int[] PodcastIDs = new int[0];

		public SubscriptionListView() : base()
		{
			this.KeyDown += new KeyEventHandler(SubscriptionListView_KeyDown);
			this.MouseDown += new MouseEventHandler(SubscriptionListView_MouseDown);
		}

		/// <summary>
		/// Loads here, not in the constructor: the feeds' work items Invoke this control, which
		/// needs its handle.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			SubscriptionListViewHelper helper = new SubscriptionListViewHelper(this);
			helper.LoadSubscriptions();
		}

		public bool CheckIfAllLoaded()
		{
			foreach (CoolItem item in Items)
			{
				if (item.Description == SubscriptionListViewHelper.WaitingMsg)
				{
					AllLoaded = false;
					return false;
				}
			}
			AllLoaded = true;
			return true;
		}

		public void DeleteSelectedItem()
		{
			if (Items.Count == 0)
			{
				return;
			}
			if (MessageBox.Show("Delete Feed?", "", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				Subscriptions subscriptions = new Subscriptions();
				subscriptions.LoadSubscriptions();
				subscriptions.RemoveSubscription(PodcastIDs[SelectedItemIndex]);
				SubscriptionListViewHelper helper = new SubscriptionListViewHelper(this);
				helper.LoadSubscriptions();
				Refresh();
			}
		}

		public void DownloadSelectedLatestEpisode()
		{
			EpisodeDetails[] episodes = SelectedEpisodes();
			if (episodes != null)
			{
				PodcastActions.Download(episodes[0].Url, new PodcastInfo(episodes[0], SelectedTitle()));
			}
		}

		/// <summary>
		/// Opens the selected feed's episodes in a FeedViewer, which closes its form itself after a
		/// download.
		/// </summary>
		public void OpenSelectedFeed()
		{
			EpisodeDetails[] episodes = SelectedEpisodes();
			if (episodes == null)
			{
				return;
			}
			Form feedForm = new Form();
			feedForm.Text = SelectedTitle();
			feedForm.ClientSize = this.Size;
			FeedViewer viewer = new FeedViewer(episodes, SelectedTitle());
			viewer.Dock = DockStyle.Fill;
			feedForm.Controls.Add(viewer);
			feedForm.ShowDialog();
		}

		/// <summary>
		/// The selected feed's episodes, or null after telling the user why there are none.
		/// </summary>
		private EpisodeDetails[] SelectedEpisodes()
		{
			if (Items.Count == 0)
			{
				return null;
			}
			EpisodeDetails[] episodes = Episodes[SelectedItemIndex];
			if (episodes != null)
			{
				return episodes;
			}
			if (((CoolItem)Items[SelectedItemIndex]).Description == SubscriptionListViewHelper.WaitingMsg)
			{
				MessageBox.Show(SubscriptionListViewHelper.UserWaitUntilLoadedMsg);
			}
			else
			{
				MessageBox.Show("This feed is unavailable.");
			}
			return null;
		}

		private string SelectedTitle()
		{
			return ((CoolItem)Items[SelectedItemIndex]).Title;
		}

		private void SubscriptionListView_MouseDown(object sender, MouseEventArgs e)
		{
			// Same row mapping as the other lists: a tap below the last item selects nothing.
			int itemUnderMouse = e.Y / ItemHeightPixels + ScrollBar.Value;
			int itemsInView = Items.Count < MaxDisplayableItems ? Items.Count : MaxDisplayableItems;
			if (itemUnderMouse < (ScrollBar.Value + itemsInView))
			{
				SelectedItemIndex = itemUnderMouse;
				Refresh();
				OpenSelectedFeed();
			}
		}

		private void SubscriptionListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				OpenSelectedFeed();
			}
		}
	}
}
