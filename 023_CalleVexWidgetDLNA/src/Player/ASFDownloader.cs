/*
 * Downloads an ASF stream from Element.URL into a cache file that is sized to the full file length
 * before any data is written. The first loop copies data to the file while it looks in each read
 * for the byte patterns in asf_header, file_header, stream_bitrate_property and data_header. Each
 * read is joined with the tail of the previous read before the search. The bytes read by the time
 * all four are found become Element.MetaDataSize. Only then is download-started raised, and the
 * second loop copies the rest, raising a progress event on each read and one ready-to-play event.
 * MemCmp performs the pattern search with the C runtime memcmp.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// WMV, WMA 등 ASF 파일을 URI를 보고 다운로드하는 클래스이다.
    /// </summary>
    public class ASFDownloader : IStreamDownloader
    {

        /// <summary>
        /// Network Stream으로부터, ASF Header를 받고, File에 Data를 쓰는 함수
        /// </summary>
        protected override void StreamDownload()
        {
            // Declared outside the try so the finally block can close whichever of the three were
            // opened, whether the method returns early or throws.
            WebClient _webClient = null;
            Stream _outStream = null;
            Stream _inStream = null;

            try
            {
                _webClient = new DLNAWebClient();
                Global.DebugLog("[DOWN] 연결시도");
                _inStream = _webClient.OpenRead(new Uri(Element.URL));
                Global.DebugLog("[DOWN] 연결완료");
                // 파일의 전체 크기를 구함
                Element.OriginFileSize = GetFileSize(Element);
                // With too little disk space the method raises lack-of-space and returns before
                // the file is created; the finally block still closes the response stream and the
                // web client.
                if (!CheckFreeSpace(Element.FilePath, Element.OriginFileSize))
                {
                    RaiseLackOfSpace(Element);
                    return;
                }

                // Creating the file and setting its length to the full size reserves the space at
                // once. The file is then reopened with FileShare.ReadWrite so it can be opened by
                // another reader while data is still being written, and the writes start at
                // position 0.
                _outStream = File.Create(Element.FilePath);
                _outStream.SetLength(Element.OriginFileSize);
                _outStream.Close();
                _outStream.Dispose();

                byte[] readBuff = new byte[BUFFSIZE];
                int ReadSize = 0;

                // Each flag turns true once its pattern is found and is never checked again, so a
                // later read cannot clear it.
                bool IsAsfHeadRead = false;
                bool IsFileHeadRead = false;
                bool IsStreamBitrateRead = false;
                bool IsDataHeadRead = false;
                byte[] scanTail = new byte[0];

                TotalBytesToReceive = 0;

                // 그리고나서 파일 읽기/쓰기 용도로 오픈
                _outStream = new FileStream(Element.FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

                // Each marker is looked for in the new data joined with the tail of the previous
                // read, so a marker split across two reads is still found. If the stream ends
                // before all four are found, it is reported as invalid media.
                while ((IsAsfHeadRead & IsFileHeadRead & IsStreamBitrateRead & IsDataHeadRead) == false)
                {
                    if ((ReadSize = _inStream.Read(readBuff, 0, readBuff.Length)) <= 0)
                    {
                        RaiseInvalidMedia(Element);
                        return;
                    }
                    // Bytes are written before they are scanned, so every header byte lands in the
                    // cache file in stream order, whether or not it holds a pattern.
                    _outStream.Write(readBuff, 0, ReadSize);


                    TotalBytesToReceive += ReadSize;

                    byte[] scanBuff = new byte[scanTail.Length + ReadSize];
                    Buffer.BlockCopy(scanTail, 0, scanBuff, 0, scanTail.Length);
                    Buffer.BlockCopy(readBuff, 0, scanBuff, scanTail.Length, ReadSize);

                    if (IsAsfHeadRead == false)
                    {
                        IsAsfHeadRead = MemCmp(scanBuff, asf_header);
                    }

                    if (IsFileHeadRead == false)
                    {
                        IsFileHeadRead = MemCmp(scanBuff, file_header);
                    }

                    if (IsStreamBitrateRead == false)
                    {
                        IsStreamBitrateRead = MemCmp(scanBuff, stream_bitrate_property);
                    }

                    if (IsDataHeadRead == false)
                    {
                        IsDataHeadRead = MemCmp(scanBuff, data_header);
                    }

                    // Keeping one byte fewer than a 16-byte pattern means a pattern split across
                    // two reads is still found, while a pattern lying wholly inside the previous
                    // read is not matched twice. All four patterns are 16 bytes long, so
                    // asf_header.Length serves for each. For example, a 15-byte tail plus a
                    // 4096-byte read gives a 4111-byte scan, of which the last 15 bytes are kept;
                    // a 10-byte first read is kept whole.
                    int keep = Math.Min(scanBuff.Length, asf_header.Length - 1);
                    scanTail = new byte[keep];
                    Buffer.BlockCopy(scanBuff, scanBuff.Length - keep, scanTail, 0, keep);



                    //1.각 Header를 Check해서 flag변수를 true로 만든다.

                    //2.FILE에 최대한 빨리 읽는다.
                    //3.while문의 조건은 모두 flag변수가 true이면 중지한다.
                }

                // The metadata size is everything read by the time the last pattern was found, so
                // it ends at a read boundary rather than at the pattern itself.
                Element.MetaDataSize = (int)TotalBytesToReceive;
                Element.ReceivedDataSize = TotalBytesToReceive;
                Global.DebugLog("[DOWN] 헤더와 태그를 모두 읽음 : " + TotalBytesToReceive);

                // Raised only once all four patterns are found; a stream that ends earlier raises
                // invalid media instead.
                RaiseDownloadStarted(Element);
                int ReadByte = 0;
                int DataSize = 0;
                // DataSize counts passes of the loop, not bytes. Ready-to-play fires on the first
                // pass whose count, before the increment, exceeds Element.OffSet. With OffSet 2,
                // the checks see 0, 1, 2 and then 3, so the event fires on the fourth read.
                bool IsAleadyReadyToPlay = false;
                //5.File에 한 Frame씩 늘려간다.
                while ((ReadByte = _inStream.Read(readBuff, 0, readBuff.Length)) > 0)
                {
                    _outStream.Write(readBuff, 0, ReadByte);
                    TotalBytesToReceive += ReadByte;

                    Element.ReceivedDataSize += ReadByte;

                    RaiseProgressChangedEvent(Element);
                    if (IsAleadyReadyToPlay == false && DataSize > Element.OffSet)
                    {
                        IsAleadyReadyToPlay = true;
                        RaiseReadyToPlayEvent(Element);
                    }
                    DataSize++;
                }

                Element.AllDownloaded = true;

                // If the stream ended before the threshold was reached, ready-to-play is still
                // raised once so playback can begin; the flag keeps it from being raised twice.
                if (IsAleadyReadyToPlay == false)
                {
                    RaiseReadyToPlayEvent(Element);
                    IsAleadyReadyToPlay = true;
                }

                RaiseCompletedEvent(Element);
            }
            catch (ThreadAbortException)
            {
                // A thread abort is logged without raising the failure event. The runtime rethrows
                // it when this block ends, and the finally block still runs.
                Global.DebugLog("[DOWN] 사용자가 다운로드 중단");
            }
            catch (Exception ex)
            {
                Global.DebugLog("[DOWN] [ERROR] " + ex.Message);
                RaiseDownloadingFail(Element);
            }
            finally
            {
                if (_outStream != null)
                {
                    _outStream.Close();
                    _outStream.Dispose();
                    _outStream = null;
                }

                if (_inStream != null)
                {
                    _inStream.Close();
                    _inStream.Dispose();
                    _inStream = null;
                }

                if (_webClient != null)
                {
                    _webClient.Dispose();
                }
            }
        }

        /// <summary>
        /// 데이터를 비교하기 위해 C++의 함수(memcmp)를 참조
        /// </summary>
        /// <param name="b1">원본</param>
        /// <param name="b2">비교하고자 하는 바이트</param>
        /// <returns>성공/실패</returns>
        public bool MemCmp(byte[] b1, byte[] b2)
        {
            // Tries each position in b1 whose byte equals b2[0]: the b2.Length bytes starting
            // there are copied into tempByte and compared with memcmp, and the first full match
            // returns true. A candidate that runs past the end of b1 returns false at once, which
            // is the answer every later position would also give. Exceptions, such as an empty b2
            // failing at b2[0], are logged and give false.
            int _offset = 0;
            try
            {
                _checkByte = b2[0];
                foreach (byte b in b1)
                {

                    if (b.Equals(_checkByte))
                    {
                        byte[] tempByte = new byte[b2.Length];

                        for (int i = 0; i < b2.Length; i++)
                        {
                            if (b1.Length > _offset + i)
                                tempByte[i] = b1[_offset + i];
                            else
                            {
                                return false;
                            }
                        }


                        // memcmp returns zero only when all b2.Length bytes are equal; any other
                        // result moves on to the next candidate position.
                        IntPtr iReturn = memcmp(tempByte, b2, new IntPtr(b2.Length));
                        if (iReturn == IntPtr.Zero)
                            return true;
                    }
                    _offset++;
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
            return false;
        }

        private bool CheckASFHeader()
        {
            Global.DebugLog("[DOWN] ASF 파일");
            return true;
        }

        //ASF파일은 처음부분에 Header를 Read해서 Download한다.

        public static readonly byte[] asf_header = { 0x30, 0x26, 0xb2, 0x75, 0x8e, 0x66, 0xcf, 0x11, 0xa6, 0xd9, 0x00, 0xaa, 0x00, 0x62, 0xce, 0x6c };
        public static readonly byte[] file_header = { 0xa1, 0xdc, 0xab, 0x8c, 0x47, 0xa9, 0xcf, 0x11, 0x8e, 0xe4, 0x00, 0xc0, 0x0c, 0x20, 0x53, 0x65 };
        public static readonly byte[] stream_bitrate_property = { 0xce, 0x75, 0xf8, 0x7b, 0x8d, 0x46, 0xd1, 0x11, 0x8d, 0x82, 0x00, 0x60, 0x97, 0xc9, 0xa2, 0xb2 };
        public static readonly byte[] data_header = { 0x36, 0x26, 0xb2, 0x75, 0x8e, 0x66, 0xcf, 0x11, 0xa6, 0xd9, 0x00, 0xaa, 0x00, 0x62, 0xce, 0x6c };
        public static readonly Guid simple_index_header = new Guid(0x33000890, 0xe5b1, 0x11cf, 0x89, 0xf4, 0x00, 0xa0, 0xc9, 0x03, 0x49, 0xcb);
        public static readonly Guid index_header = new Guid(0xd6e229d3, 0x35da, 0x11d1, 0x90, 0x34, 0x00, 0xa0, 0xc9, 0x03, 0x49, 0xbe);
        public static readonly Guid stream_header = new Guid(0xB7DC0791, 0xA9B7, 0x11CF, 0x8E, 0xE6, 0x00, 0xC0, 0x0C, 0x20, 0x53, 0x65);

        /// <summary>
        /// 바이트 비교를 위한 C++의 함수(memcmp)를 import한다
        /// </summary>
        /// <param name="b1">원본</param>
        /// <param name="count">비교하고자 하는 바이트</param>
        /// <returns>성공/실패</returns>
        [DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr memcmp(byte[] b1, byte[] b2, IntPtr count);

        /// <summary>
        /// 바이트 비교를 위한 member
        /// </summary>
        private byte _checkByte;


    }
}
