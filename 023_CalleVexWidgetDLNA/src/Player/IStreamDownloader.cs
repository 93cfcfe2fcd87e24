/*
 * Adds seeking and thread handling for downloaders that write a stream into a local file. A full
 * transfer runs the subclass's StreamDownload on a background thread. SetPosition either reports
 * at once that the data is present or starts StreamJump, which fetches from the byte offset
 * matching the position and writes it at the same offset in the file. Only one worker thread is
 * kept: starting either kind aborts a live one through StopDownloadAsync, which also raises
 * Canceled.
 */
using System;
using System.IO;
using System.Threading;

namespace CalleVex.Widget.DLNA.Player
{
    public abstract class IStreamDownloader : IDownloader
    {
        /// <summary>
        /// Number of bytes requested from the response stream on each read.
        /// </summary>
        protected const int BUFFSIZE = 1024;

        private Thread streamThread = null;

        protected abstract void StreamDownload();

        public override void SetPosition(double position)
        {
            try
            {
                // The position is a fraction of the data after the metadata. With MetaDataSize
                // 1000, OriginFileSize 101000 and position 0.5, the target is 1000 + 100000 × 0.5
                // = 51000.
                double MinimumByte = Element.MetaDataSize + (Element.OriginFileSize - Element.MetaDataSize) * position;
                // No new transfer is needed when the file is complete, or when no seek has
                // happened yet and the download from the start has already passed the target.
                if (Element.AllDownloaded ||
                    (Element.NeverSeeked && MinimumByte < Element.ReceivedDataSize)
                    )
                {
                    RaiseReadyToPlayEvent(this.Element);
                    return;
                }
                else
                {
                    // After this, later seeks skip the refetch only when AllDownloaded is true.
                    Element.NeverSeeked = false;
                    ElementDownloadAsync(Element, position);
                }

            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
            }
        }

        /// <summary>
        /// Starts the whole transfer from byte 0 on a background thread, in place of any running one.
        /// </summary>
        protected override void ElementDownloadAsync(DownloadElement arg)
        {
            // arg is not passed on; StreamDownload reaches the element through Element, which
            // DownloadAsync sets first. A thread that exists but has already finished is replaced
            // without a Canceled event.
            if (streamThread != null && streamThread.IsAlive)
            {
                StopDownloadAsync();
            }
            streamThread = new Thread(new ThreadStart(StreamDownload));
            streamThread.IsBackground = true;
            streamThread.Name = "StreamDownloadThread";
            streamThread.Start();
        }

        private void ElementDownloadAsync(DownloadElement arg, double position)
        {
            if (streamThread != null && streamThread.IsAlive)
            {
                StopDownloadAsync();
            }
            streamThread = new Thread(new ParameterizedThreadStart(StreamJump));
            streamThread.IsBackground = true;
            streamThread.Name = "StreamJumpThread";
            streamThread.Start(position);
        }

        protected override void StopDownloadAsync()
        {
            try
            {
                if (streamThread != null)
                {
                    // Abort raises ThreadAbortException inside the worker. StreamJump catches it
                    // and only logs it.
                    streamThread.Abort();
                    streamThread = null;
                    // Canceled fires whenever a thread reference existed, even if that thread had
                    // already finished.
                    RaiseCanceledEvent(Element);
                }
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
            }
        }

        /// <summary>
        /// 파일 위치 바꿀때(Seek) 사용되는 다운로드 메쏘드
        /// </summary>
        /// <param name="position"></param>
        private void StreamJump(object position)
        {
            DLNAWebClient webClient = null;

            Stream resStream = null;
            Stream fileStream = null;
            long receivedByte = 0;
            // 3 × Bitrate / 8 is three seconds of data in bytes for a bitrate in bits per second;
            // 128000 gives 48000.
            long MinimumByte = 3 * Element.Bitrate / 8;

                //NOTE : 재생을 시작할 다운로드 최소 크기는 3초에 해당하는 크기로 고정
            if(MinimumByte==0)
                MinimumByte=96000;


            // Same offset formula as SetPosition, so the fetch starts exactly where that check
            // placed the target.
            double jumpByte = Element.MetaDataSize + (Element.OriginFileSize - Element.MetaDataSize) * (double)position;
            try
            {
                Global.DebugLog("[DOWN] SetPosition 시작");
                // The client is built with the offset truncated to int.
                webClient = new DLNAWebClient((int)jumpByte);
                resStream = webClient.OpenRead(new Uri(Element.URL));//응답 Stream
                // OpenOrCreate keeps bytes already written, and ReadWrite sharing lets other
                // readers open the file while it grows.
                fileStream = new FileStream(Element.FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                fileStream.Seek((long)jumpByte, SeekOrigin.Begin);//파일 스트림 위치 이동
                int size = 0;//한번에 읽어들인 용량
                byte[] buff = new byte[BUFFSIZE];//임시 버퍼
                bool startPlay = false;

                // ReceivedDataSize now marks the end of the written region: the jump offset plus
                // the bytes received since.
                Element.ReceivedDataSize = (long)jumpByte;//다운로드 사이즈 초기화

                while ((size = resStream.Read(buff, 0, buff.Length)) > 0)
                {
                    fileStream.Write(buff, 0, size);
                    receivedByte += size;
                    Element.ReceivedDataSize += size;
                    RaiseProgressChangedEvent(Element);

                    // receivedByte counts only this jump, so the seek-ready event fires once, on
                    // the first chunk that takes it past the minimum.
                    if (!startPlay && receivedByte > MinimumByte)//최소 크기 이상 받으면 이동한 위치에서 재생 시작
                    {
                        RaiseReadyToPlayForSeek(Element, (double)position);
                        startPlay = true;
                    }
                }
                
                Global.DebugLog("[DOWN] SetPosition 완료");
            }
            catch (ThreadAbortException)
            {
                Global.DebugLog("[DOWN] 다운로드 중단");
            }
            catch (Exception e)
            {
                Global.DebugLog("[DOWN] SetPosition 오류발생"+e.Message);
                // Any other error raises DownloadingFail, which also clears IsDownloading.
                RaiseDownloadingFail(Element);
            }
            finally
            {
                
                //NOTE : 스트림 및 웹클라이언트 해제
                if(resStream!=null)
                    resStream.Close();
                if(fileStream!=null)
                    fileStream.Close();
                if(webClient!=null)
                    webClient.Dispose();
            }
        }


    }
}
