/*
 * Runs lyrics add, remove and search requests on separate worker threads and reports each result
 * through a completion event. LyricsParameter carries the track data, and each constructor fills
 * only the fields that its operation reads. Each request starts a new STA background thread that
 * calls the host's lyrics helper. The matching event is then raised on that worker thread rather
 * than on the caller's thread.
 */
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Plugin.MusicManager
{
    public class LyricsParameter
    {
        public string FilePath { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string PlayLength { get; set; }
        public string Bitrate { get; set; }

        /// <summary>
        /// Sets only FilePath, which is all that RequestRemoveLyricsAsync uses.
        /// </summary>
        public LyricsParameter(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Argument order is artist, title, path, matching the order that LyricsSearch.Search
        /// receives them in.
        /// </summary>
        public LyricsParameter(string artist, string title , string filePath)
        {
            Artist = artist;
            Title = title;
            FilePath = filePath;
        }

        /// <summary>
        /// Fills every field that InsertLyrics needs, so use this overload for
        /// RequestAddLyricsAsync.
        /// </summary>
        public LyricsParameter(string filePath, string title, string artist, string playlength, string bitrate)
        {
            FilePath = filePath;
            Title = title;
            Artist = artist;
            PlayLength = playlength;
            Bitrate = bitrate;
        }
    }

    public class LyricsCommunicator
    {
        public event Action<LyricsParameter, bool> RequestAddLyricsCompleted;
        public event Action<LyricsParameter, bool> RequestRemoveLyricsCompleted;
        public event Action<LyricsParameter, String> RequestSearchLyricsCompleted;
        public event Action<LyricsParameter, bool> RequestMarkingLyricsCompleted; 

        private ILyricsHelper LyricsHelper { get; set; }

        /// <summary>
        /// The helper is read once from the host and reused by every request this instance starts.
        /// </summary>
        public LyricsCommunicator(IPluginHost pluginHost)
        {
            LyricsHelper = pluginHost.LyricsHelper;
        }

        /// <summary>
        /// Returns at once. The result arrives later through RequestAddLyricsCompleted, which is
        /// invoked directly, so a handler must be attached before the call.
        /// </summary>
        public void RequestAddLyricsAsync(LyricsParameter request)
        {
            Thread workerThread = new Thread(RequestAddLyricsThread);
            // The apartment state must be set before Start, or the thread rejects the call.
            // IsBackground means an unfinished request does not keep the process alive at exit.
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.IsBackground = true;
            workerThread.Start(request);
        }

        public void RequestRemoveLyricsAsync(LyricsParameter request)
        {
            Thread workerThread = new Thread(RequestRemoveLyricsThread);
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.IsBackground = true;
            workerThread.Start(request);
        }

        /// <summary>
        /// Each call creates its own thread, so overlapping searches run concurrently and their
        /// completion events can arrive in any order.
        /// </summary>
        public void RequestSearchLyricsAsync(LyricsParameter request)
        {
            Thread workerThread = new Thread(RequestSearchLyricsThread);
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.IsBackground = true;
            workerThread.Start(request);
        }

        public void RequestMarkingLyricsAsync(LyricsParameter request)
        {
            Thread workerThread = new Thread(RequestMarkingLyricsThread);
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.IsBackground = true;
            workerThread.Start(request);
        }

        private void RequestMarkingLyricsThread(object request)
        {
        }

        private void RequestSearchLyricsThread(object request)
        {
            // A null or non-LyricsParameter argument ends the thread silently, and no completion
            // event is raised.
            if(request == null) return;

            LyricsParameter lyricsRequest = request as LyricsParameter;
            if (lyricsRequest != null)
            {
                string ret = LyricsHelper.LyricsSearch.Search(lyricsRequest.Artist, lyricsRequest.Title, lyricsRequest.FilePath);
                // The event runs on this worker thread, so a WPF handler must marshal to the
                // dispatcher before touching UI elements.
                RequestSearchLyricsCompleted(lyricsRequest, ret);
            }
        }

        private void RequestAddLyricsThread(object request)
        {
            if (request == null) return;

            LyricsParameter lyricsRequest = request as LyricsParameter;
            if(lyricsRequest != null)
            {
                // The boolean result from the helper is passed on unchanged as the success flag of
                // RequestAddLyricsCompleted.
                bool ret = LyricsHelper.Lyrics.InsertLyrics(lyricsRequest.FilePath, lyricsRequest.Title, lyricsRequest.Artist, lyricsRequest.PlayLength, lyricsRequest.Bitrate);
                RequestAddLyricsCompleted(lyricsRequest, ret);
            }
        }

        private void RequestRemoveLyricsThread(object request)
        {
            if (request == null) return;

            LyricsParameter lyricsRequest = request as LyricsParameter;
            if (lyricsRequest != null)
            {
                // Deletion is keyed only by FilePath; the Title, Artist and other fields of the
                // request are ignored.
                bool ret = LyricsHelper.Lyrics.DeleteLyrics(lyricsRequest.FilePath);
                RequestRemoveLyricsCompleted(lyricsRequest, ret);
            }
        }
    }
}
