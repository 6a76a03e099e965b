/*
 * Describes a podcast episode as kept in the downloaded list: series name, episode title, date
 * text, description and local file path, serialized as XML attributes. The EpisodeDetails
 * constructor builds one from a feed episode and its series title and derives the file path under
 * the configured download folder. ToMobileHTML renders the fields as a page for the details view.
 * CompareTo orders episodes newest first, then by title, falling back to DateTime.MinValue for
 * dates that cannot be parsed.
 */
using System;
using System.Xml.Serialization;
using System.Text;

namespace PocketPodcasts
{
    public class PodcastInfo : IComparable
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlAttribute("description")]
        public string Description;

        [XmlAttribute("category")]
        public string Category;

        [XmlAttribute("ratings")]
        public double Ratings;

        [XmlAttribute("filepath")]
        public string FilePath;

        [XmlAttribute("episodetitle")]
        public string EpisodeTitle;

        [XmlAttribute("pubdate")]
        public string PubDate;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it sets every string to empty and
        /// Ratings to -1, so no field starts null.
        /// </summary>
        public PodcastInfo()
        {
            this.Name = "";
            this.Description = "";
            this.Category = "";
            this.Ratings = -1;
            this.FilePath = "";
            this.EpisodeTitle = "";
            this.PubDate = "";
        }

        /// <summary>
        /// Leaves EpisodeTitle and PubDate null, where the other constructors set them.
        /// </summary>
        public PodcastInfo(string Name,
            string Description,
            string Category,
            int Ratings,
            string Filepath)
        {
            this.Name = Name;
            this.Description = Description;
            this.Category = Category;
            this.Ratings = Ratings;
            this.FilePath = Filepath;
        }

        public PodcastInfo(string Name,
            string Description,
            string Category,
            int Ratings,
            string Filepath,
            string episodeTitle,
            string pubDate)
        {
            this.Name = Name;
            this.Description = Description;
            this.Category = Category;
            this.Ratings = Ratings;
            this.FilePath = Filepath;
            this.EpisodeTitle = episodeTitle;
            this.PubDate = pubDate;
        }

        public PodcastInfo(EpisodeDetails episodeDetails, string seriesTitle)
        {
            Name = seriesTitle;
            Description = episodeDetails.Description;
            Category = "";
            Ratings = -1;
            // Example: folder \Storage\Podcasts and media name show.mp3 give
            // \Storage\Podcasts\show.mp3; a single backslash is the only separator added.
            FilePath = Globals.AppSettings.DownloadedPodcastDir 
                + @"\" 
                + episodeDetails.GetMediaFileName();
            EpisodeTitle = episodeDetails.Title;
            PubDate = episodeDetails.Date;
        }

        /// <summary>
        /// Builds a complete HTML 4.01 page: series name in bold, date, episode title in bold, then
        /// the description appended as it is.
        /// </summary>
        public string ToMobileHTML()
        {
            StringBuilder sb = new StringBuilder(
                @"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"" ""http://www.w3.org/TR/html4/loose.dtd""><html><head><title>Episode Details</title><style type=""text/css""><!-- body { margin: 9px } --> </style></head><body>"
                );

            sb.Append("<strong>");
            sb.Append(Name);
            sb.Append("</strong><br />");
            sb.Append(PubDate);
            sb.Append("<br /><br /><strong>");
            sb.Append(EpisodeTitle);
            sb.Append("</strong><br /><br />");
            sb.Append(Description);

            sb.Append("</body></html>");


            return sb.ToString();
        }

        /// <summary>
        /// Copies all seven fields; each is a string or a double, so the clone shares nothing that
        /// either copy can change in place.
        /// </summary>
        public PodcastInfo Clone()
        {
            PodcastInfo clone = new PodcastInfo();

            clone.Name = this.Name;
            clone.Description = this.Description;
            clone.Category = this.Category;
            clone.Ratings = this.Ratings;
            clone.FilePath = this.FilePath;
            clone.EpisodeTitle = this.EpisodeTitle;
            clone.PubDate = this.PubDate;

            return clone;
        }

        /// <summary>
        /// Returns DateTime.MinValue when both parse attempts fail, so an unreadable date sorts as
        /// the oldest.
        /// </summary>
        public DateTime PubDateToDateTime()
        {
            DateTime parsedDateTime = DateTime.MinValue;

            try
            {
                parsedDateTime = DateTime.Parse(this.PubDate);
            }
            catch
            {
                try
                {
                    string repr = this.PubDate;
                    // Fallback for a trailing numeric offset: '... 04:00:00 -0500' becomes '...
                    // 04:00:00 GMT', which keeps the clock time as written; a string shorter than
                    // five characters throws here, and the error is ignored.
                    repr = repr.Substring(0,repr.Length - 5);
                    repr = repr + "GMT";
                    parsedDateTime = DateTime.Parse(repr);
                }
                catch
                {
                }
            }

            return parsedDateTime;
        }

        #region IComparable Members

        public int CompareTo(object other)
        {
            int result;

            // The argument is compared against this, which reverses the order so later dates sort
            // first; a non-PodcastInfo argument makes the cast throw.
            result = ((PodcastInfo)other).PubDateToDateTime().CompareTo(this.PubDateToDateTime());

            // Equal dates, including two unreadable ones at MinValue, fall through to an ascending
            // title comparison.
            if (result != 0)
            {
                return result;
            }

            //secondary sort by EpisodeTitle
            return this.EpisodeTitle.CompareTo(((PodcastInfo)other).EpisodeTitle);
        }

        #endregion
    }
}
