/*
 * Lists downloaded podcasts, filled by PodcastListViewHelper. Row positions are used directly as
 * indexes into Globals.DownloadedPodcasts, so the rows must stay in that list's order. A tap
 * selects and plays a row, Return plays the selection, and tap and hold opens a Details and Delete
 * menu. The menu's popup reuses the mouse handler to select the row under the pointer without
 * playing it. After a delete, or when the details dialog closes, the rows are reloaded and
 * repainted.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using PocketPodcasts.net.jalvovan.pocketpodcasts;


namespace PocketPodcasts
{
	internal class PodcastListView : CoolListView
	{
		public PodcastListView() : base()
		{
        PodcastListViewHelper.LoadPodcasts(this);
        
        if (Items.Count == 0)
        {
            MessageBox.Show("No podcasts available. You can transfer them from the desktop application, or add an rss feed from the menu.");
        }
        
        
        this.KeyDown += new KeyEventHandler(PodcastListView_KeyDown);
        MouseDown += new MouseEventHandler(PodcastListView_MouseDown);

        // Any failure while building the menu is swallowed, leaving the view without one.
        try
        {
            ContextMenu tapAndHoldMenu = new ContextMenu();
            tapAndHoldMenu.Popup += new EventHandler(tapAndHoldMenu_Popup);

            MenuItem details = new MenuItem();
            details.Text = "Details";
            details.Click += new EventHandler(mnuDetails_Click);

            MenuItem delete = new MenuItem();
            delete.Text = "Delete";
            delete.Click += new EventHandler(mnuDelete_Click);

            tapAndHoldMenu.MenuItems.Add(details);
            tapAndHoldMenu.MenuItems.Add(delete);

            this.ContextMenu = tapAndHoldMenu;
        }
        catch { }
    }

    public void DeleteSelectedPodcast()
    {
        if (Items.Count == 0)
        {
            return;
        }
        if (MessageBox.Show("Delete Podcast?", "", MessageBoxButtons.YesNo,
            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
        {
            PodcastActions.Delete(Globals.DownloadedPodcasts.PodcastInfo[SelectedItemIndex]);
            // Reloads even when the delete showed an error, so the rows match the list again.
            ReloadItemsAndRepaint();
        }
    }

    public void ShowSelectedPodcastDetails()
    {
        if (Items.Count == 0)
        {
            return;
        }
			
      EpisodeDetailsForm detailsForm = new EpisodeDetailsForm(Globals.DownloadedPodcasts[SelectedItemIndex]);
      // Closing fires before ShowDialog returns, so the rows are rebuilt as the dialog goes away.
      detailsForm.Closing += new System.ComponentModel.CancelEventHandler(ReloadItemsAndRepaint);
      detailsForm.ShowDialog();
    }


    private void mnuDelete_Click(object sender, EventArgs e)
    {
        DeleteSelectedPodcast();
    }

    private void mnuDetails_Click(object sender, EventArgs e)
    {
        ShowSelectedPodcastDetails();
    }

    private void PodcastListView_MouseDown(object sender, MouseEventArgs e)
    {
        // Row under the pointer, e.g. y = 80 with Value 3 gives 80 / 34 + 3 = 5.
        int itemUnderMouse = e.Y / ItemHeightPixels + ScrollBar.Value;
        int itemsInView = Items.Count < MaxDisplayableItems ? Items.Count : MaxDisplayableItems;
        // A tap below the last drawn row leaves the selection unchanged and plays nothing.
        bool isInView = itemUnderMouse < (ScrollBar.Value + itemsInView);
        if (isInView)
        {
            SelectedItemIndex = itemUnderMouse;
        }
        Refresh();
			
        // On a plain tap (not tap and hold, which a right click stands for), play the selected item
        if (sender != null && e.Button != MouseButtons.Right)
        {
            if (isInView)
            {
                PodcastActions.Play(Globals.DownloadedPodcasts.PodcastInfo[SelectedItemIndex].FilePath);
            }
        }
    }
		
    private void PodcastListView_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return && Items.Count > 0)
        {
            PodcastActions.Play(Globals.DownloadedPodcasts.PodcastInfo[SelectedItemIndex].FilePath);
        }
    }
		
    /// <summary>
    /// The popup carries no click position, so the pointer's current position is converted to a
    /// client Y and passed to the mouse handler; the null sender keeps it from playing.
    /// </summary>
    private void tapAndHoldMenu_Popup(object sender, EventArgs e)
    {
        PodcastListView_MouseDown(null, new MouseEventArgs(
            MouseButtons.None, 0, 0, 
            PointToClient(Control.MousePosition).Y, 0));
    }

    public void ReloadItemsAndRepaint(object sender, System.ComponentModel.CancelEventArgs e)
    {
        ReloadItemsAndRepaint();
    }

    /// <summary>
    /// Items are cleared before reloading so no rows from the earlier load remain; Refresh also
    /// moves a selection past the new end back to the first row.
    /// </summary>
    public void ReloadItemsAndRepaint()
    {	
        Items.Clear();
        PodcastListViewHelper.LoadPodcasts(this);
        Refresh();
    }

	}
}
