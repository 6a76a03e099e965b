/*
 * Holds one episode's title, description, date text and link, as the feed list shows them and
 * PodcastInfo copies them. The constructor replaces each null argument with a default, so nothing
 * it sets is null, and passes the description through StringUtil.StripXmlCDATATags first. The
 * setters assign values as given, with no such check. GetMediaFileName derives the local file name
 * from the link.
 */
using System;

namespace PocketPodcasts
{
    public class EpisodeDetails : IDetails
    {
        private string title;
        private string description;
        private string date;
        private Uri url;
        /// <summary>
        /// Every field starts at an empty string or a fixed default Uri, and each non-null argument
        /// then overwrites its default.
        /// </summary>
        public EpisodeDetails(string title, string desc, string date, Uri url)
        {
            this.title = "";
            this.description = "";
            this.date = "";
            this.url = new Uri("http://www.google.com");

            if (title != null)
            {
                this.title = title;
            }

            if (desc != null)
            {
                // A null description skips this step and keeps the empty default.
                desc = StringUtil.StripXmlCDATATags(desc);

                this.description = desc;
            }
            if (date != null)
            {
                this.date = date;
            }
            if (url != null)
            {
                this.url = url;
            }
        }


        #region IDetails Members

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public Uri Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        #endregion

        public string GetMediaFileName()
        {
            // Uses OriginalString, the text the Uri was created from; PodcastInfo joins the result
            // to the download folder to build the target path.
            return StringUtil.GetMediaFileName(this.Url.OriginalString);
        }
    }
}
