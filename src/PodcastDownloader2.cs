/*
 * Downloads one episode over HTTP to the path held in its PodcastInfo and publishes progress in
 * public fields that other code can read. DownloadAsync registers the instance in
 * Globals.ActivePodcastDownloaders and runs the worker on a pool thread. The worker streams the
 * body to the file, then either deletes it on cancel or adds the info to
 * Globals.DownloadedPodcasts and saves that list. In every case it then removes itself from the
 * active list and raises Globals.DownloadQueueChanged. Setting WantToCancel stops the copy loop at
 * its next check.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PocketPodcasts
{
    internal class PodcastDownloader2
    {
        Uri Url;
        string DestFileName;
        public PodcastInfo Info;
        /// <summary>
        /// These progress fields are written by the worker thread after each buffer and read from
        /// other threads without a lock.
        /// </summary>
        public int PercentCompleted;
        public int KBps;
        public int MegsReceived;
        public int TotalMegs;
        public int SecondsRemaining;
        /// <summary>
        /// Set in the constructor, so the rate counts time from construction, including any wait in
        /// the thread pool queue.
        /// </summary>
        DateTime StartTime;
        public bool WantToCancel;
        public bool DownloadFailed;
        public bool IsCanceled;

        public string FileName
        {
            get { return DestFileName; }
        }

        public PodcastDownloader2(Uri url, PodcastInfo info)
        {
            Url = url;
            // PodcastInfo builds this path from the download folder and the media file name.
            DestFileName = info.FilePath;
            Info = info;
            PercentCompleted = 0;
            StartTime = DateTime.Now;
            KBps = 0;
            WantToCancel = false;
            TotalMegs = 0;
            SecondsRemaining = 0;
        }

        public void Download()
        {
            // Runs the same work on the calling thread, without first adding the instance to the
            // active list.
            Download(null);
        }

        public void DownloadAsync()
        {
            // Registered before the work item is queued so the download already appears in the
            // active list when the manager dialog opens; locked as the finished one's Remove is.
            lock (Globals.ActivePodcastDownloaders)
            {
                Globals.ActivePodcastDownloaders.Add(this);
            }
            ThreadPool.QueueUserWorkItem(new WaitCallback(Download));
        }

        void Download(object o)
        {
            HttpWebResponse response = null;

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                // Whole megabytes, truncated: 3,500,000 bytes gives 3, and a missing length of -1
                // gives 0.
                TotalMegs = Convert.ToInt32(response.ContentLength / 1048576); // 1048576 = 1024*1024
                WriteStreamToFile(stream, DestFileName, response.ContentLength);

                // The copy loop also stops when WantToCancel is set, so the partial file is
                // deleted here and IsCanceled records the outcome.
                if (WantToCancel)
                {
                    File.Delete(DestFileName);
                    IsCanceled = true;
                }
                else
                {
                    //add downloaded file to downloaded list
                    Globals.DownloadedPodcasts.AddItem(Info);
                    // Only a copy that was not canceled is added to the downloaded list and saved.
                    Globals.DownloadedPodcasts.SaveToXml();
                }
            }
            catch (Exception ex)
            {
                // A failure anywhere in the request, the copy or the list save lands here and
                // reports its message.
                DownloadFailed = true;
                MessageBox.Show("Download failed: " + ex.Message);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            // The completion box appears only when neither flag is set; a failure has already
            // shown its own message.
            if (!WantToCancel && !DownloadFailed)
            {
                MessageBox.Show("Download completed.", "");
            }

            //remove from Active list
            lock (Globals.ActivePodcastDownloaders)
            {
                Globals.ActivePodcastDownloaders.Remove(this);
            }

            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null to invoke.
            DownloadQueueChangedEvent queueChanged = Globals.DownloadQueueChanged;
            if (queueChanged != null)
            {
                queueChanged(this, new DownloadQueueChangedEventArgs());
            }
        }

        void WriteStreamToFile(Stream stream, string fileName, long streamLength)
        {
            using (Stream writer = new FileStream(fileName, FileMode.Create))
            {
                // Reads in 4 KB chunks; Read returning 0 marks the end of the body.
                byte[] buff = new byte[4096];
                int bufferBytes;
                long bytesRead = 0;

                while (!WantToCancel && (bufferBytes = stream.Read(buff, 0, buff.Length)) > 0)
                {
                    writer.Write(buff, 0, bufferBytes);
                    bytesRead += bufferBytes;
                    // Example: 2,097,152 of 4,194,304 bytes gives 50. A missing length (-1) leaves
                    // the percentage and the seconds remaining at 0.
                    if (streamLength > 0)
                    {
                        PercentCompleted = Convert.ToInt32(bytesRead * 100 / streamLength);
                    }
                    TimeSpan diffTime = DateTime.Now - StartTime;
                    if (diffTime.TotalSeconds > 0)
                    {
                        // Average rate since start: 1,048,576 bytes after 8 seconds gives 1,024 /
                        // 8 = 128 KB/s.
                        KBps = Convert.ToInt32(bytesRead / 1024 / diffTime.TotalSeconds);
                    }
                    if (KBps > 0 && streamLength > 0)
                    {
                        // Remaining whole KB divided by the rate: 2,048 KB left at 128 KB/s gives
                        // 16 seconds; the guard above keeps a rate of 0 from dividing.
                        SecondsRemaining = Convert.ToInt32((streamLength - bytesRead) / 1024) / KBps;

                    }
                    MegsReceived = Convert.ToInt32(bytesRead / (1024 * 1024));
                }
            }
        }
    }
}
