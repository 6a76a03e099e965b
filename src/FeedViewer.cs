/*
 * Shows a feed's episodes in a list and opens a details dialog for the selected one or starts its
 * download. The constructor requires the episode array, lets FeedViewerHelper fill the rows, then
 * wires key, mouse and tap-and-hold menu handlers. Rows map by position onto Episodes, so
 * SelectedItemIndex picks both the highlighted row and the episode every handler reads. A tap,
 * Enter or the Details item open details. The Download item starts an asynchronous download, shows
 * the download manager and then closes the parent form.
 */
using System;
using System.Windows.Forms;

namespace PocketPodcasts
{
    public class FeedViewer : CoolListView
    {
        /// <summary>
        /// Indexed in step with the list rows; each handler reads Episodes[SelectedItemIndex].
        /// </summary>
        public EpisodeDetails[] Episodes;
        public string SeriesTitle;

        public FeedViewer()
        {
        }

        public FeedViewer(EpisodeDetails[] episodes, string seriesTitle)
        {
            if (episodes == null)
            {
                // A null array is rejected before any rows or handlers are set up.
                throw new ArgumentNullException();
            }

            Episodes = episodes;
            SeriesTitle = seriesTitle;

            //load items
            FeedViewerHelper helper = new FeedViewerHelper(this);
            helper.LoadEpisodes();

            this.KeyDown += new KeyEventHandler(FeedViewer_KeyDown);
            this.MouseDown += new MouseEventHandler(FeedViewer_MouseDown);

            // Any exception while building the menu is ignored, so the list still works without a
            // context menu.
            try
            {
                ContextMenu menu = new ContextMenu();
                menu.Popup += new EventHandler(tapAndHoldMenu_Popup);

                MenuItem mnuDetails = new MenuItem();
                mnuDetails.Text = "Details";
                mnuDetails.Click += new EventHandler(mnuDetails_Click);

                MenuItem mnuDownload = new MenuItem();
                mnuDownload.Text = "Download";
                mnuDownload.Click += new EventHandler(mnuDownload_Click);

                menu.MenuItems.Add(mnuDetails);
                menu.MenuItems.Add(mnuDownload);

                this.ContextMenu = menu;

            }
            catch
            {
            }
        }

        private void mnuDownload_Click(object sender, EventArgs e)
        {
            // An empty list has nothing selected to act on, so the item does nothing.
            if (Items.Count == 0)
            {
                return;
            }

            DownloadSelectedItem();
        }

        private void mnuDetails_Click(object sender, EventArgs e)
        {
            if (Items.Count == 0)
            {
                return;
            }

            ShowSelectedEpisodeDetails();
        }

        private void FeedViewer_MouseDown(object sender, MouseEventArgs e)
        {
            // Maps the tap's Y to a row, then adds the scroll offset; example: Y=70 with 34-pixel
            // rows and scroll 5 gives index 7.
            int clickedItemIndex = e.Y / ItemHeightPixels + ScrollBar.Value;
            // Only rows on screen count, the smaller of the item count and MaxDisplayableItems;
            // example: 20 items, 8 shown and scroll 5 accept indexes up to 12, so a tap at index
            // 13 is ignored.
            int numDisplayableItems = Items.Count < this.MaxDisplayableItems ? Items.Count : this.MaxDisplayableItems;
            bool isClickedItemWithinRange = clickedItemIndex < (ScrollBar.Value + numDisplayableItems);

            if (isClickedItemWithinRange)
            {
                // A tap below the last shown row leaves the selection unchanged.
                this.SelectedItemIndex = clickedItemIndex;
            }

            // The list is redrawn even when the selection did not change.
            Refresh();

            // A null sender means the call came from the context-menu popup, which only moves the
            // selection and does not open the details; a right click (tap and hold) does the same.
            if (sender != null && e.Button != MouseButtons.Right)
            {
                if (isClickedItemWithinRange)
                {
                    ShowSelectedEpisodeDetails();
                }
            }
        }

        void ShowSelectedEpisodeDetails()
        {
            // Expects SelectedItemIndex within Episodes; the callers check for rows or for a tap
            // inside the shown range first.
            EpisodeDetails details = Episodes[SelectedItemIndex];
            PodcastInfo podcastInfo = new PodcastInfo(details, SeriesTitle);

            FeedEpisodeDetailsForm detailsForm = new FeedEpisodeDetailsForm(podcastInfo, details.Url);
            // ShowDialog blocks until the details form closes.
            detailsForm.ShowDialog();
        }

        private void FeedViewer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && Items.Count > 0)
            {
                ShowSelectedEpisodeDetails();
            }
        }

        private void tapAndHoldMenu_Popup(object sender, EventArgs e)
        {
            // Moves the selection to the row under the pointer before the menu appears, so Details
            // and Download act on the held row; MousePosition is in screen coordinates, so it is
            // turned into the control's own Y first.
            this.FeedViewer_MouseDown(null, new MouseEventArgs(MouseButtons.None, 0, 0, this.PointToClient(Control.MousePosition).Y, 0));
        }

        internal void DownloadSelectedItem()
        {
            // DownloadAsync returns at once and the download continues on a pool thread, so the
            // manager dialog opens while it is still running.
            PodcastDownloader2 downloader = new PodcastDownloader2(Episodes[SelectedItemIndex].Url, new PodcastInfo(Episodes[SelectedItemIndex], SeriesTitle));
            downloader.DownloadAsync();

            DownloadManager mgr = new DownloadManager();
            // Modal, so the parent form is closed only after the manager dialog returns; the cast
            // expects the list's direct parent to be a Form.
            mgr.ShowDialog();

            ((Form)this.Parent).Close();
        }
    }
}
