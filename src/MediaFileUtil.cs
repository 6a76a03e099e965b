/*
 * Maps a file name's extension to a media type and tells whether that type is video.
 */
using System;

namespace PocketPodcasts
{
	internal class MediaFileUtil
	{
		public static MediaFileType GetFileType(string fileName)
		{
			char[] c = {'.'};
			string [] str = fileName.Split(c);
			// The text after the last dot, lowercased, is the extension; a name with no dot yields
			// the whole name, which maps to Unknown unless it is itself one of the listed
			// extensions.
			string fileExt = str[str.Length-1].ToLower();

			switch(fileExt)
			{
                case "avi":
                    return MediaFileType.Avi;
                case "wmv":
                    return MediaFileType.Wmv;
                case "divx":
                    return MediaFileType.Divx;
                case "mpg":
                    return MediaFileType.MpegVideo;
                case "mp4":
                    return MediaFileType.Mpeg4Video;
                default:
					return MediaFileType.Unknown;
			}
		}

		/// <summary>
		/// Every type listed here returns true, so this is false only for Unknown and any member
		/// not listed.
		/// </summary>
		public static bool IsVideo(MediaFileType fileType)
		{
			switch(fileType)
			{
                case MediaFileType.Avi:
                    return true;
                case MediaFileType.Divx:
                    return true;
                case MediaFileType.MpegVideo:
                    return true;
                case MediaFileType.Mpeg4Video:
                    return true;
                case MediaFileType.Wmv:
                    return true;
				default:
					return false;
			}
		}

	}
}
