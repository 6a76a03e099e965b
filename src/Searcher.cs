using System;
using System.Collections;

using PocketPodcasts.net.jalvovan.pocketpodcasts;

namespace PocketPodcasts
{
    /// <summary>
    /// Wraps the web service search and keeps each returned result page in Pages.
    /// </summary>
    public class Searcher
    {
        private ArrayList Pages;
        private int Index;
        private ppWSDL WebSvc;

        private NameDescRow[] ndr;


        public Searcher()
        {
            Pages = new ArrayList();
            WebSvc = new ppWSDL();
        }

        public NameDescRow[] SearchByKeyword(string[] keywords, int page, int podcastsPerPage)
        {
            // Every call appends a page, so Pages grows with each search.
            ndr = WebSvc.SearchByFieldPlus("searchTags", keywords, page, podcastsPerPage);
            Pages.Add(ndr);
            return ndr;
        }

        public NameDescRow[] SearchByField(string field, string[] keywords, int page, int podcastsPerPage)
        {
            ndr = WebSvc.SearchByFieldPlus(field, keywords, page, podcastsPerPage);
            Pages.Add(ndr);
            return ndr;
        }

        /// <summary>
        /// Index is never changed here, so this returns the first stored page and throws when no
        /// search has run.
        /// </summary>
        public NameDescRow[] CurrentPage()
        {
            return (NameDescRow[])Pages[Index];
        }

        public NameDescRow[] NextPage()
        {
            return null;
        }

        public NameDescRow[] BackPage()
        {
            return null;
        }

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
