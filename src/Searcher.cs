/*
 * Runs podcast searches through the web service and keeps every result page in the order fetched,
 * with Index pointing at the page being viewed. Each search appends its results and moves Index to
 * them. NextPage and BackPage only step Index within pages already fetched and never query the
 * service.
 */
using System;
using System.Collections;

using PocketPodcasts.net.jalvovan.pocketpodcasts;

namespace PocketPodcasts
{
    public class Searcher
    {
        private ArrayList Pages;
        private int Index;
        private ppWSDL WebSvc;

        /// <summary>
        /// The latest search result, also appended to Pages.
        /// </summary>
        private NameDescRow[] ndr;


        public Searcher()
        {
            Pages = new ArrayList();
            WebSvc = new ppWSDL();
        }

        public NameDescRow[] SearchByKeyword(string[] keywords, int page, int podcastsPerPage)
        {
            // A keyword search is a field search on "searchTags".
            ndr = WebSvc.SearchByFieldPlus("searchTags", keywords, page, podcastsPerPage);
            Pages.Add(ndr);
            Index = Pages.Count - 1;
            return ndr;
        }

        public NameDescRow[] SearchByField(string field, string[] keywords, int page, int podcastsPerPage)
        {
            ndr = WebSvc.SearchByFieldPlus(field, keywords, page, podcastsPerPage);
            Pages.Add(ndr);
            Index = Pages.Count - 1;
            return ndr;
        }

        /// <summary>
        /// The page at Index, which a search moves to its own page; throws when no search has run.
        /// </summary>
        public NameDescRow[] CurrentPage()
        {
            return (NameDescRow[])Pages[Index];
        }

        public NameDescRow[] NextPage()
        {
            // At the last stored page Index stays put and the same page is returned, e.g. with 3
            // pages and Index 2.
            if (Index < Pages.Count - 1)
            {
                Index++;
            }
            return CurrentPage();
        }

        public NameDescRow[] BackPage()
        {
            if (Index > 0)
            {
                Index--;
            }
            return CurrentPage();
        }

        /// <summary>
        /// True only when Index is 0, which also holds before any search has run.
        /// </summary>
        public bool IsFirstPage()
        {
            if (Index == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
