using System;

namespace PocketPodcasts
{
    /// <summary>
    /// Fills the subscription list, then loads each feed's newest episode on the thread pool.
    /// </summary>
    internal class SubscriptionListViewHelper
    {
        public const string WaitingMsg = "Retrieving feed...";
        public const string UserWaitUntilLoadedMsg = "Please wait until feeds are loaded.";

        private SubscriptionListView View;

        public SubscriptionListViewHelper(SubscriptionListView view)
        {
            View = view;
        }

        public void LoadSubscriptions() 
        {
            View.AllLoaded = false;

            Subscriptions subscriptions = new Subscriptions();

            subscriptions.LoadSubscriptions();

            View.Items.Clear();
            // Sized from the subscription count; slots stay null until that feed's work item
            // succeeds.
            View.Episodes = new EpisodeDetails[subscriptions.Count][];
            View.PodcastIDs = new int[subscriptions.Count];

            int iItem = 0;
            foreach(SubscriptionInfo subscriptionInfo in subscriptions.Items)
            {
                CoolItem item = new CoolItem();
                
                //use feed icon to start all subscriptions
                item.IconResourceString = "PocketPodcasts.feed.bmp";
                item.Title = subscriptionInfo.podcastTitle;
                item.Description = WaitingMsg;
                View.Items.Add(item);
                View.PodcastIDs[iItem] = subscriptionInfo.podcastID;

                //put work items on queue
                UpdateLatestEpisodeDescriptionParams updateLatestEpisodeDescriptionParams;
                updateLatestEpisodeDescriptionParams.Item = item;
                updateLatestEpisodeDescriptionParams.PodcastID = subscriptionInfo.podcastID;
                // The index is copied into each work item so the result goes into the matching
                // Episodes slot.
                updateLatestEpisodeDescriptionParams.Index = iItem++;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(UpdateLatestEpisodeDescription), updateLatestEpisodeDescriptionParams);
            }
  
        }

        void UpdateLatestEpisodeDescription(object parameters) 
        {
            // The lock covers the web call too, so feeds load one at a time. It is taken on the
            // items, not on the control, which disposing locks.
            lock(View.Items)
            {
                int podcastID = ((UpdateLatestEpisodeDescriptionParams)parameters).PodcastID;
                CoolItem item = ((UpdateLatestEpisodeDescriptionParams)parameters).Item;
                int index = ((UpdateLatestEpisodeDescriptionParams)parameters).Index;

                try
                {
                    DetailsService detailsService = new DetailsService();
                    EpisodeDetails[] episodes = detailsService.GetDetails(podcastID);
                    // An empty episode array throws here, so that feed shows "Unavailable".
                    item.Description = episodes[0].Title;
                    View.Episodes[index] = episodes;
                }
                catch
                {
                    item.Description = "Unavailable";
                }

                ViewRefreshDelegate vrr = new ViewRefreshDelegate(View.Refresh);
                // Controls may only be refreshed on the UI thread, so the refresh is posted there
                // through BeginInvoke, without waiting for it. A list closed while its feed loaded
                // has no handle left and is not refreshed.
                try
                {
                    View.BeginInvoke(vrr);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        private delegate void ViewRefreshDelegate();

        /// <summary>
        /// A struct, so each queued work item receives its own boxed copy of the values.
        /// </summary>
        private struct UpdateLatestEpisodeDescriptionParams
        {
            public CoolItem Item;
            public int PodcastID;
            public int Index;
        }
    }
}
