/*
 * Plays, deletes and downloads podcasts. Play hands an existing file to the system's opener.
 * Delete removes the file, retrying once after closing the media player, then drops the podcast
 * from the downloaded list and saves that list. Download starts a background download and shows
 * the download manager as a modal dialog.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

using PocketPodcasts.net.jalvovan.pocketpodcasts;

namespace PocketPodcasts
{
    public static class PodcastActions
    {
        public static void Play(string fileName)
        {
            if (fileName != null && File.Exists(fileName) == true)
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Mono cannot open a document with its handler, so the desktop's opener is run.
                    ProcessStartInfo startInfo = new ProcessStartInfo("xdg-open", "\"" + fileName.Replace('\\', '/') + "\"");
                    startInfo.UseShellExecute = false;
                    Process.Start(startInfo);
                }
                else
                {
                    Process.Start(fileName, null);
                }
            }
            else
            {
                MessageBox.Show("File not found", "Error");
            }
        }

        public static void Delete(PodcastInfo podcast)
        {
            try
            {
                if (File.Exists(podcast.FilePath))
                {
                    File.Delete(podcast.FilePath);
                }
                else
                {
                    MessageBox.Show("File not found.");
                    return;
                }
            }
            catch
            {
                // The first delete threw, so the media player is closed and a second passes before
                // one more try.
                try
                {
                    WinApi.CloseMediaPlayer();
                    Thread.Sleep(1000);
                    if (File.Exists(podcast.FilePath))
                    {
                        File.Delete(podcast.FilePath);
                    }
                }
                catch
                {
                    MessageBox.Show("Error deleting file.");
                    return;
                }
            }

            // Reached after a successful delete, or when the retry found the file already gone;
            // either way the entry and its saved XML are updated.
            Globals.DownloadedPodcasts.RemoveItem(podcast);
            Globals.DownloadedPodcasts.SaveToXml(Globals.AppSettings.DownloadedPodcastListXmlLoc);
        }


        public static void Download(Uri url, PodcastInfo info)
        {
            PodcastDownloader2 downloader = new PodcastDownloader2(url, info);
            downloader.DownloadAsync();

            DownloadManager dl = new DownloadManager();
            // ShowDialog blocks until the manager is closed, while the download runs
            // asynchronously.
            dl.ShowDialog();
        }
    }


}
