/*
 * Description: 
 * Player 들이 사용할 이미지 다운로더
 */
using System;
using System.Net;
using System.ComponentModel;

namespace CalleVex.Widget.DLNA.Player
{
    public class ImageDownloader : IDownloader, IDisposable
    {
        /// <summary>
        /// Holds the one active download. It is null when idle, and Dispose resets it to null.
        /// </summary>
        WebClient client = null;

        #region IDownloader 멤버

        /// <summary>
        /// Seeking does nothing for image downloads.
        /// </summary>
        public override void SetPosition(double position)
        {
        }

        protected override void ElementDownloadAsync(DownloadElement arg)
        {
            // A running download is stopped first. That raises the canceled event for the current
            // Element and releases the old client before a new one is made.
            if (client != null)
            {
                StopDownloadAsync();
            }

            try
            {
                client = new DLNAWebClient();
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.Disposed += new EventHandler(client_Disposed);

                // Resets the counter so progress reported for this element starts from zero.
                arg.ReceivedDataSize = 0;

                client.DownloadFileAsync(new Uri(arg.URL), arg.FilePath);
                RaiseDownloadStarted(arg);

            }

            catch (Exception)
            {
                // A bad URL or a failed start raises the failure event. StopDownloadAsync then
                // also raises the canceled event and releases the client.
                RaiseDownloadingFail(arg);
                StopDownloadAsync();
            }
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Copies the client's byte counts and percentage into the current Element before
            // notifying listeners.
            TotalBytesToReceive = e.TotalBytesToReceive;
            Element.ReceivedDataSize = e.BytesReceived;
            Element.ReceivedPercent = e.ProgressPercentage;
            RaiseProgressChangedEvent(Element);
        }

        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On success, ReadyToPlay is raised before Completed. Every branch ends in Dispose,
            // which detaches the handlers and releases the client.
            if (e.Error == null && !e.Cancelled)
            {
                RaiseReadyToPlayEvent(Element);
                RaiseCompletedEvent(Element);
            }
            else if (e.Error == null && e.Cancelled)
            {
                Global.DebugLog("[DOWN] Finished by Cancele");
            }
            else if (e.Error != null)
            {
                // A WebException from a cancelled request is only passed through to Dispose
                // without raising a failure event.
                if (!(e.Error is System.Net.WebException) || ((System.Net.WebException)e.Error).Status != WebExceptionStatus.RequestCanceled)
                {
                    Global.DebugLog("[DOWN] ERROR : " + e.Error.Message);
                    RaiseDownloadingFail(Element);
                }
            }
            else
            {
                RaiseDownloadingFail(Element);
                Global.DebugLog("[DOWN] OTHER CASE : " + e.UserState.ToString());
            }
            Dispose();
        }

        void client_Disposed(object sender, EventArgs e)
        {
            // Dispose detaches this handler before disposing the client, so only a disposal that
            // does not go through Dispose reaches here.
            StopDownloadAsync();
        }

        protected override void StopDownloadAsync()
        {
            // The canceled event is raised even when no client exists.
            RaiseCanceledEvent(Element);
            Dispose();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                if (client != null)
                {
                    // Handlers are removed before CancelAsync, so the cancellation's completion
                    // and the Disposed event do not call back into this object.
                    client.DownloadFileCompleted -= new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                    client.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    client.Disposed -= new EventHandler(client_Disposed);
                    client.CancelAsync();
                    client.Dispose();
                    client = null;
                }
            }
            catch (Exception)
            {
                Global.DebugLog("[ERROR] StopDownloadAsync() - 오류 발생");
                // The reference is dropped even on failure, so the next download always creates a
                // fresh client.
                client = null;
            }
        }

        #endregion
    }
}
