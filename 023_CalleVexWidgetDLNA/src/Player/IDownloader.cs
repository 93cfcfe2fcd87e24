/*
 * Defines the shared base for media downloaders. A static factory picks a concrete downloader from
 * the element's encode type. DownloadAsync stops any running transfer, records the new element and
 * hands it to the subclass's ElementDownloadAsync. Subclasses report back only through the
 * protected Raise methods, which invoke the private delegate fields behind the public events; the
 * invalid-media, fail, completed and canceled raisers also clear IsDownloading after their
 * handlers run. Handlers run on whichever thread the subclass raises them from.
 */
using System;
using System.Net;
using System.IO;

namespace CalleVex.Widget.DLNA.Player
{
    public abstract class IDownloader
    {
        #region delegate

        public delegate void DownloadReadyToPlay(DownloadElement arg);

        public delegate void DownloadinProgressChanged(DownloadElement arg);

        public delegate void DownloadCanceled(DownloadElement arg);

        public delegate void DownloadCompleted(DownloadElement arg);

        public delegate void DownloadFail(DownloadElement arg);

        public delegate void LackOfSpaceDele(DownloadElement arg);

        public delegate void InvalidMediaDele(DownloadElement arg);

        public delegate void DownloadStarted(DownloadElement arg);

        /// <summary>
        /// Carries the seek position as well: a fraction of the data after the metadata, as
        /// IStreamDownloader computes it in SetPosition and StreamJump.
        /// </summary>
        public delegate void DownloadReadyToPalyForSeek(DownloadElement arg, double position);
        #endregion

        #region member variable
        /// <summary>
        /// Backing delegates for the public events. They are private, so subclasses can fire them
        /// only through the Raise methods below.
        /// </summary>
        private DownloadCompleted completedHandler;
        private DownloadCanceled canceledHandler;
        private DownloadReadyToPlay readyToPlayHandler;
        private DownloadinProgressChanged progressChangedHandler;
        private DownloadStarted startedHandler;
        private DownloadFail failHandler;
        private LackOfSpaceDele lackOfSpaceHandler;
        private InvalidMediaDele invalidMediaHandler;
        private DownloadReadyToPalyForSeek readyToPlayForSeekHandler;
        #region property member variable

        /// <summary>
        /// Set true by DownloadAsync, and cleared by CancelAsync and by the invalid-media, fail,
        /// completed and canceled raisers.
        /// </summary>
        private bool isDownloading;
        private DownloadElement element;
        /// <summary>
        /// Reset to zero on every DownloadAsync; subclasses fill it in through the protected
        /// setter.
        /// </summary>
        private long totalBytesToReceive;

        #endregion
        #endregion

        #region event

        /// <summary>
        /// Explicit add and remove accessors expose each private delegate field as an event.
        /// Subscribing combines delegates, and unsubscribing removes the last matching one.
        /// </summary>
        public event DownloadCompleted Completed
        {
            add
            {
                completedHandler += value;
            }
            remove
            {
                completedHandler -= value;
            }
        }

        public event DownloadCanceled Canceled
        {
            add
            {
                canceledHandler += value;
            }
            remove
            {
                canceledHandler -= value;
            }
        }

        public event DownloadReadyToPlay ReadyToPlay
        {
            add
            {
                readyToPlayHandler += value;
            }
            remove
            {
                readyToPlayHandler -= value;
            }
        }

        public event DownloadinProgressChanged ProgressChanged
        {
            add
            {
                progressChangedHandler += value;
            }
            remove
            {
                progressChangedHandler -= value;
            }
        }

        public event DownloadStarted DownloadingStarted
        {
            add
            {
                startedHandler += value;
            }
            remove
            {
                startedHandler -= value;
            }
        }

        public event DownloadFail DownloadingFail
        {
            add
            {
                failHandler += value;
            }
            remove
            {
                failHandler -= value;
            }
        }

        public event LackOfSpaceDele LackOfSpace
        {
            add
            {
                lackOfSpaceHandler += value;
            }
            remove
            {
                lackOfSpaceHandler -= value;
            }
        }

        public event InvalidMediaDele InvalidMedia
        {
            add
            {
                invalidMediaHandler += value;
            }
            remove
            {
                invalidMediaHandler -= value;
            }
        }

        public event DownloadReadyToPalyForSeek ReadyToPlayForSeek
        {
            add
            {
                readyToPlayForSeekHandler += value;
            }
            remove
            {
                readyToPlayForSeekHandler -= value;
            }
        }
        #endregion

        #region property

        /// <summary>
        /// The setter is private, so only the members shown in this class change the flag;
        /// subclasses affect it only by raising events or cancelling.
        /// </summary>
        public bool IsDownloading { get { return isDownloading; } private set { isDownloading = value; } }

        public DownloadElement Element { get { return element; } private set{ element = value;} }

        public long TotalBytesToReceive { get { return totalBytesToReceive; } protected set { totalBytesToReceive = value;} }
        #endregion

        #region abstract method

        /// <summary>
        /// Called by DownloadAsync after Element has been set, so a subclass can read the new
        /// element through Element as well as through arg.
        /// </summary>
        protected abstract void ElementDownloadAsync(DownloadElement arg);

        /// <summary>
        /// Called by CancelAsync only while IsDownloading is true.
        /// </summary>
        protected abstract void StopDownloadAsync();

        public abstract void SetPosition(double position);
        #endregion

        #region method

        /// <summary>
        /// 다운로더
        /// </summary>
        /// <param name="arg">Element</param>
        /// <returns></returns>
        public static IDownloader Create(DownloadElement arg)
        {
            // MPEG maps to MP3Downloader and ASF to ASFDownloader; every other encode type falls
            // to ImageDownloader. Only arg.Type is read here, and the element itself is supplied
            // later through DownloadAsync.
            if (arg.Type == DownloadElement.EncodeType.MPEG)
            {
                Global.DebugLog("[DOWN] [생성] MPEG Downloader 생성");
                return new MP3Downloader();
            }
            else if (arg.Type == DownloadElement.EncodeType.ASF)
            {
                Global.DebugLog("[DOWN] [생성] ASF Downloader 생성");
                return new ASFDownloader();
            }
            else
            {
                Global.DebugLog("[DOWN] [생성] IMG Downloader 생성");
                return new ImageDownloader();
            }
        }

        /// <summary>
        /// 다운로드 매니저에 다운로드 할 Element 전송
        /// </summary>
        /// <param name="arg"></param>
        public void DownloadAsync(DownloadElement arg)
        {
            // A running transfer is stopped first. If the subclass raises Canceled while stopping,
            // that event still carries the previous element, because Element is replaced only
            // afterwards.
            if (IsDownloading)
            {
                CancelAsync();
            }
            // The flag, the total and Element are all set before ElementDownloadAsync runs,
            // because the subclass may start a thread that reads Element at once.
            IsDownloading = true;
            TotalBytesToReceive = 0;
            Element = arg;
            ElementDownloadAsync(arg);
        }

        /// <summary>
        /// 다운로드 중지
        /// </summary>
        public void CancelAsync()
        {
            // StopDownloadAsync runs only for an active transfer, but the flag is cleared either
            // way, so a second call just clears it again.
            if (IsDownloading)
            {
                StopDownloadAsync();
            }
            IsDownloading = false;
        }

        /// <summary>
        /// 디스크 간단하게 체크
        /// </summary>
        /// <param name="path"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        protected bool CheckFreeSpace(string path, long size)
        {
            // DriveInfo resolves the volume from path, and the test uses that volume's total free
            // space.
            DriveInfo drive = new DriveInfo(path);
            // An exact match counts as too little: with size 500 and 500 bytes free, the result is
            // false.
            if (drive == null || drive.TotalFreeSpace <= size)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 파일의 전체 크기를 알아냄
        /// </summary>
        /// <param name="arg">Element</param>
        /// <returns>파일크기</returns>
        protected long GetFileSize(DownloadElement arg)
        {
            long ret = 0;
            HttpWebRequest req = null;
            HttpWebResponse res = null;
            try
            {
                // If the URL does not give an HttpWebRequest, req is null. The exception that
                // follows is wrapped below like any other failure.
                req = WebRequest.Create(arg.URL) as HttpWebRequest;
                req.Credentials = CredentialCache.DefaultCredentials;
                req.AddRange(0);//NOTE : 컨텐츠의 크기를 얻어내기 위해서 데이터를 전부 달라고 요청
                req.Timeout = 10000; //NOTE : 컨텐츠의 크기를 얻는데 10초 대기시간을 갖는다.
                res = req.GetResponse() as HttpWebResponse;
                // ContentLength is -1 when the response has no Content-Length header, and that
                // value is returned as is.
                ret = res.ContentLength;
            }
            catch (Exception e)
            {
                // Every failure, timeout included, reaches the caller as a plain Exception whose
                // message ends with the original message.
                throw new Exception("파일의 크기를 얻어 오는데 실패하였습니다. - " + e.Message);
            }
            finally
            {
                // The request is aborted and the response closed, so the connection ends without
                // the body being read.
                if (req != null)
                    req.Abort();
                if (res != null)
                    res.Close();
            }
            // The result is the length reported by the server, not a count of bytes actually read.
            return ret;
        }

        /// <summary>
        /// 이벤트 발생시키기 --------------------------start
        /// </summary>
        /// <param name="arg"></param>

        //지원하지 않는 파일 포멧
        protected void RaiseInvalidMedia(DownloadElement arg)
        {
            // Handlers run before IsDownloading is cleared, so they still see it as true. The
            // fail, completed and canceled raisers keep the same order.
            if (invalidMediaHandler != null)
            {
                invalidMediaHandler(arg);
            }
            IsDownloading = false;
        }

        //다운로드를 시작하였다는 이벤트
        protected void RaiseDownloadStarted(DownloadElement arg)
        {
            // The started, lack-of-space, ready-to-play, progress and seek-ready raisers leave
            // IsDownloading unchanged.
            if (startedHandler != null)
            {
                startedHandler(arg);
            }
        }

        //다운로드 실패
        protected void RaiseDownloadingFail(DownloadElement arg)
        {
            if (failHandler != null)
            {
                failHandler(arg);
            }
            IsDownloading = false;
        }

        protected void RaiseLackOfSpace(DownloadElement arg)
        {
            if (lackOfSpaceHandler != null)
            {
                lackOfSpaceHandler(arg);
            }
        }

        protected void RaiseCompletedEvent(DownloadElement arg)
        {
            if (completedHandler != null)
            {
                completedHandler(arg);
            }
            IsDownloading = false;
        }

        protected void RaiseCanceledEvent(DownloadElement arg)
        {
            if (canceledHandler != null)
            {
                canceledHandler(arg);
            }
            IsDownloading = false;
        }

        protected void RaiseReadyToPlayEvent(DownloadElement arg)
        {
            if (readyToPlayHandler != null)
            {
                readyToPlayHandler(arg);
            }
        }

        protected void RaiseProgressChangedEvent(DownloadElement arg)
        {
            if (progressChangedHandler != null)
            {
                progressChangedHandler(arg);
            }
        }

        protected void RaiseReadyToPlayForSeek(DownloadElement arg,double position)
        {
            if (readyToPlayForSeekHandler != null)
            {
                readyToPlayForSeekHandler(arg, position);
            }
        }

        #endregion


    }
}
