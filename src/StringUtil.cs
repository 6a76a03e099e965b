/*
 * Text helpers for feed content: unwrapping CDATA, shortening at a word break, taking a media file
 * name from a URL, and removing HTML tags and line breaks.
 */
using System;
using System.Text.RegularExpressions;

namespace PocketPodcasts
{
    internal static class StringUtil
    {

        public static string StripXmlCDATATags(string str)
        {
            if (str.StartsWith("<![CDATA[") && str.EndsWith("]]>"))
            {
                // Drops the 9-character opening marker and the 3-character closing one, e.g.
                // "<![CDATA[hi]]>" (14 characters) gives Substring(9, 2) = "hi".
                str = str.Substring(9, str.Length - 12);
            }
            return str;
        }

        public static string ChopPhraseDownToLength(string str, int maxLength)
        {
            if (str.Length > maxLength)
            {
                str = str.Substring(0, maxLength);
                int lastSpace = str.LastIndexOf(' ');
                // Cuts back to the last space so no word is split, e.g. "one two three" with 9
                // gives "one two t", then "one two..."; with no space the hard cut is kept.
                str = (lastSpace >= 0 ? str.Substring(0, lastSpace) : str) + "...";
            }
            return str;
        }


        public static string GetMediaFileName(string url)
        {
            char[] c = { '/' };
            string[] parts = url.Split(c);
            string fileName = parts[parts.Length - 1];
            if (fileName.Length > 4)
            {
                // A name whose fourth-from-last character is not a dot is cut just after its first
                // ".mp3", e.g. "show.mp3?x=1" gives "show.mp3".
                if (fileName[fileName.Length - 4] != '.')
                {
                    if (fileName.IndexOf(".mp3") != -1)
                    {
                        fileName = fileName.Substring(0, fileName.IndexOf(".mp3") + 4);
                    }
                }
            }
            return fileName;
        }


        public static string StripHTML(string s)
        {
            if (s == null)
            {
                return "";
            }
            // Removes everything from a "<" to the next ">"; a "<" with no closing ">" stays in
            // the text.
            Regex r = new Regex(@"<[^>]+>");
            return r.Replace(s, "");
        }

        public static string StripNewLines(string str)
        {
            // Line breaks are removed, not replaced with spaces, so words on either side run
            // together.
            return str.Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
        }
    }
}
