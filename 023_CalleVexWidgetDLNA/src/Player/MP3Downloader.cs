/*
 * Downloads an MP3 stream from Element.URL into a cache file that is sized to the full file length
 * up front. It first reads the 10-byte ID3v2 header and copies the tag whose length that header
 * encodes, recording header plus tag as Element.MetaDataSize. It then reads the next 4 bytes as an
 * MPEG audio frame header and uses them to set Element.Bitrate. The rest of the stream is copied
 * with a progress event on each read, and one ready-to-play event fires once about three seconds
 * of audio at that bitrate have arrived. The private helpers extract single bit fields from the
 * ID3 header and the frame header.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// MP3 파일을 URI를 보고 다운로드하는 클래스이다.
    /// </summary>
    public class MP3Downloader : IStreamDownloader
    {
        protected override void StreamDownload()
        {
            // Declared before the try so the finally block can close whichever were opened, on a
            // normal return, an early return or an exception.
            WebClient _webClient = null;
            Stream _outStream = null;
            Stream _inStream = null;
            try
            {
                _webClient = new DLNAWebClient();
                Global.DebugLog("[DOWN] 연결시도");
                _inStream = _webClient.OpenRead(new Uri(Element.URL));
                Global.DebugLog("[DOWN] 연결완료");
                byte[] ID3header = new byte[10];

                // If the first read yields fewer than 10 bytes, the download ends as invalid media
                // before any file is created.
                if (_inStream.Read(ID3header, 0, ID3header.Length) < 10)
                {
                    RaiseInvalidMedia(Element);
                    return;
                }

                // Stays 0 when no ID3 header is found. In that case the 10 bytes are still written
                // to the file as ordinary data, the tag loops copy nothing, and the frame header
                // is taken from stream bytes 10 to 13.
                int ID3HeadSize = 0;
                if (CheckID3Header(ID3header))
                {
                    // For size bytes 00 00 02 01 the tag length is 2 * 128 + 1 = 257. Under the
                    // ID3v2 layout this length excludes the 10-byte header itself, which is
                    // written separately below.
                    ID3HeadSize = GetID3TagLength(ID3header);
                    Global.DebugLog("[DOWN] ID3 Header 크기 : " + ID3HeadSize);
                }

                Element.OriginFileSize = GetFileSize(Element);
                // With too little disk space the method raises lack-of-space and returns before
                // the file is created.
                if (!CheckFreeSpace(Element.FilePath, Element.OriginFileSize))
                {
                    RaiseLackOfSpace(Element);
                    return;
                }

                // 여유 공간만큼 캐시 파일을 확보한다
                _outStream = File.Create(Element.FilePath);
                // Setting the length reserves the whole file at once. The file is then closed and
                // reopened with FileShare.ReadWrite so another reader can open it while it is
                // being written, with writes starting at position 0.
                _outStream.SetLength(Element.OriginFileSize);
                _outStream.Close();
                _outStream.Dispose();

                // 그리고나서 파일 읽기/쓰기 용도로 오픈 
                _outStream = new FileStream(Element.FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);



                //1.ID3 Header를 FILE에 쓴다.
                _outStream.Write(ID3header, 0, ID3header.Length);
                TotalBytesToReceive += ID3header.Length;
                Element.ReceivedDataSize += ID3header.Length;

                //2.ID3 Tag를 FILE에 쓴다.
                int ReadByte = 0;
                byte[] readBuff = new byte[BUFFSIZE];
                // The tag is copied as tempReadCnt full buffers plus a remainder. With a
                // 10000-byte tag and a BUFFSIZE of 4096, that is two blocks of 4096 and a final
                // 1808 bytes.
                int tempReadCnt = ID3HeadSize / BUFFSIZE;
                int lastReadLength = ID3HeadSize - tempReadCnt * BUFFSIZE;
                int got;

                for (int i = 0; i < tempReadCnt; i++)
                {
                    ReadByte = 0;
                    // Read may return fewer bytes than asked for, so this loop keeps reading until
                    // the buffer is full or the stream ends. That keeps the copied length equal to
                    // the tag length and leaves the stream on the byte after the tag.
                    while (ReadByte < readBuff.Length && (got = _inStream.Read(readBuff, ReadByte, readBuff.Length - ReadByte)) > 0)
                        ReadByte += got;
                    _outStream.Write(readBuff, 0, ReadByte);
                    TotalBytesToReceive += ReadByte;
                    Element.ReceivedDataSize += ReadByte;

                    // Set to ReceivedDataSize after each block, so the metadata size grows as the
                    // tag arrives.
                    Element.MetaDataSize = (int)Element.ReceivedDataSize;
                }
                ReadByte = 0;
                // Same fill loop for the remainder, bounded by lastReadLength; when the tag length
                // is an exact multiple of BUFFSIZE, lastReadLength is 0 and nothing is read.
                while (ReadByte < lastReadLength && (got = _inStream.Read(readBuff, ReadByte, lastReadLength - ReadByte)) > 0)
                    ReadByte += got;
                _outStream.Write(readBuff, 0, ReadByte);
                // The totals here grow by the requested length rather than by ReadByte. If the
                // stream ends early, they drift ahead of the file position.
                TotalBytesToReceive += lastReadLength;
                Element.ReceivedDataSize += lastReadLength;

                // For the 10000-byte tag above, with nothing received before, this is 10 + 10000 =
                // 10010.
                Element.MetaDataSize = (int)Element.ReceivedDataSize;
                Global.DebugLog("[DOWN] 헤더와 태그를 모두 읽음 : " + TotalBytesToReceive);

                //3.오디오 프레임 헤더 부분 뒤 4바이트를 읽는다.
                ReadByte = _inStream.Read(readBuff, 0, 4);
                _outStream.Write(readBuff, 0, ReadByte);
                Element.ReceivedDataSize += ReadByte;
                // The bitrate comes from the version, layer and bitrate-index fields of the 4
                // bytes just read into the start of readBuff. GetMPEGVersionID shifts byte 1 left
                // 27 bits as a uint and then right 30, leaving its bits 4 and 3. GetLayerID shifts
                // it left 29 and right 30, leaving bits 2 and 1. For byte 1 = 0xFB these give
                // version 3 and layer 1.
                Element.Bitrate = GetBitRate(readBuff, GetMPEGVersionID(readBuff), GetLayerID(readBuff));

                // 현재 비트레이트로 3초 정도 들을 수 있는 만큼의 데이터 양을 구함
                long readyForPlaySize = (3 * Element.Bitrate) / 8;
                // Element.Bitrate is in bits per second, so 3 * bitrate / 8 is three seconds of
                // audio in bytes: 128000 gives 48000. A bitrate of 0 falls back to 96000 bytes. So
                // does -1 from index 15, since 3 * -1 / 8 truncates to 0 in integer division.
                if (readyForPlaySize == 0) readyForPlaySize = 96000;

                // Raised only after the header, the tag and the frame header have been read.
                RaiseDownloadStarted(Element);
                // readyForPlaySize 가 채워지면 재생 가능 이벤트를 줌
                int DataSize = 0;
                // DataSize holds the bytes of earlier passes of this loop, so ready-to-play fires
                // on the first read that starts past readyForPlaySize. With a 48000-byte threshold
                // and full 4096-byte reads, DataSize is 49152 at the 13th read and the event fires
                // there.
                bool IsAleadyReadyToPlay = false;
                //5.File에 한 Frame씩 늘려간다.
                while ((ReadByte = _inStream.Read(readBuff, 0, readBuff.Length)) > 0)
                {
                    _outStream.Write(readBuff, 0, ReadByte);
                    TotalBytesToReceive += ReadByte;

                    Element.ReceivedDataSize += ReadByte;

                    RaiseProgressChangedEvent(Element);
                    if (IsAleadyReadyToPlay == false && DataSize > readyForPlaySize)
                    {
                        IsAleadyReadyToPlay = true;
                        RaiseReadyToPlayEvent(Element);
                    }
                    DataSize += ReadByte;
                }

                // The copy loop stops only when Read returns 0, at the end of the stream.
                Element.AllDownloaded = true;

                // A stream shorter than the threshold still gets one ready-to-play event so
                // playback can start; the flag prevents a second one.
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
                Global.DebugLog("[DOWN] 다운로드 중단");
            }
            catch (Exception ex)
            {
                // Any other exception, whether from the connection, the file or a header read, is
                // logged and reported as a failed download.
                Global.DebugLog("[DOWN] [ERROR] " + ex.Message);
                RaiseDownloadingFail(Element);
            }
            finally
            {
                // Disposes in reverse order of opening: the cache file, then the response stream,
                // then the web client.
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
        /// 읽어들인 데이터가 ID3 header인지 검사하는 함수.
        /// </summary>
        private bool CheckID3Header(byte[] ID3header)
        {
            // Accepts the 10 bytes as an ID3v2 header only if three conditions hold. They must
            // start with the letters ID3, neither version byte (3 and 4) may be 0xFF, and the top
            // bit of every size byte (6 to 9) must be clear, because the size is stored in 7-bit
            // groups. The flags byte 5 is not checked, and since these are byte values, >= 255 is
            // true only for 0xFF.
            if (ID3header[0] != 0x49 ||//I
                ID3header[1] != 0x44 ||//D
                ID3header[2] != 0x33 ||//3
                ID3header[3] >= 255 ||
                ID3header[4] >= 255 ||
                (ID3header[6] & (1 << 7)) >= 1 ||
                (ID3header[7] & (1 << 7)) >= 1 ||
                (ID3header[8] & (1 << 7)) >= 1 ||
                (ID3header[9] & (1 << 7)) >= 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// ID3 header에서 ID3 Tag의 크기 값을 반환하는 함수.
        /// </summary>
        private int GetID3TagLength(byte[] ID3header)
        {
            //ID3 Header의 6,7,8,9번째 byte에서 최상위 bit는 사용할 수 없는 bit라 제외한다.
            //각 byte의 하위 7비트를 6번째는 21비트, 7번째는 14비트, 8번째는 7비트만큼 왼쪽으로 밀고,
            //9번째는 그대로 두어 합하여 ID3 Tag 크기의 값을 가진 32비트 정수로 만든다.
            return ((((ID3header[6] & 127) << 21) | ((ID3header[7] & 127) << 14) | ((ID3header[8] & 127) << 7) | (ID3header[9] & 127)));
        }

        /// <summary>
        /// 읽어들인 Audio Frame Header 4바이트에서 MPEGVersion운 무엇인지 알려주는 정수를 반환하는 함수.
        /// </summary>
        private uint GetMPEGVersionID(byte[] AAUHeader)
        {
            //Audio Frame Header 4바이트에서 첫번째 옥텟에 있는 3,4bit가 MPEG Version을 뜻한다.
            //셔프트 연산자를 이용하여 3,4bit에 해당하는 2bit빼고 모두 0으로 만든 뒤, 오른쪽으로 30bit옮겨
            //계산한다.
            return ((uint)(((uint)AAUHeader[1]) << 27) >> 30);
        }

        /// <summary>
        /// 읽어들인 Audio Frame Header 4바이트에서 LayerID가 무엇인지 알려주는 정수를 반환하는 함수.
        /// </summary>
        private uint GetLayerID(byte[] AAUHeader)
        {
            //Audio Frame Header 4바이트에서 첫번째 옥텟에 있는 5,6bit가 LayerID를뜻한다.
            //셔프트 연산자를 이용하여 5,6bit에 해당하는 2bit빼고 모두 0으로 만든 뒤, 오른쪽으로 30bit옮겨
            // 계산한다.
            return ((uint)(((uint)AAUHeader[1]) << 29) >> 30);
        }

        /// <summary>
        /// 읽어들인 Audio Frame Header 4바이트에서 BitRate를 계산하여 반환하는 함수.
        /// </summary>
        private int GetBitRate(byte[] AAUHeader, uint MPEGVersionID, uint LayerID)
        {
            // Audio Frame Header 4바이트에서 3옥텟의 1,2,3,4bit에서 Bitrate index를 뽑아낸 후에
            // AAU Layer 정보와 AAU MPEGVersionID정보를 이용하여. 실제 Bit rate를 만들어낸다.
            int BitrateIndex = (AAUHeader[2] >> 4);
            // BitrateIndex is the top four bits of byte 2, so it ranges from 0 to 15. Index 0
            // gives 0. For indexes 2 to 14, the result stays 0 unless the pair is version 3 or
            // version 2 with layer 1, 2 or 3. Example: byte 2 = 0x90 gives index 9, and version 3
            // with layer 1 then gives 128000.
            int result = 0;

            if (BitrateIndex == 0)
            {
                result = 0;
            }

            else if (BitrateIndex == 1)
            {
                // Index 1 is handled unlike the others. Version 2 with any layer but 3 gives 8000,
                // and every other pair, including versions 0 and 1, gives 32000.
                if ((MPEGVersionID == 2) && (LayerID != 3))
                {
                    result = 8000;
                }
                else
                {
                    result = 32000;
                }
            }

            else if (BitrateIndex == 2)
            {
                // Indexes 2 to 14 each test the same five cases in this order: version 3 with
                // layer 3, 2 and 1, then version 2 with layer 3, then version 2 with layer 2 or 1.
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 64000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 48000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 40000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 48000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 16000;
                }
            }

            else if (BitrateIndex == 3)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 96000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 56000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 48000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 56000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 24000;
                }
            }

            else if (BitrateIndex == 4)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 128000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 64000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 56000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 64000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 32000;
                }
            }

            else if (BitrateIndex == 5)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 160000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 80000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 64000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 80000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 40000;
                }
            }

            else if (BitrateIndex == 6)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 192000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 96000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 80000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 96000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 48000;
                }
            }

            else if (BitrateIndex == 7)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 224000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 112000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 96000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 112000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 56000;
                }
            }

            else if (BitrateIndex == 8)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 256000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 128000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 112000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 128000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 64000;
                }
            }

            else if (BitrateIndex == 9)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 228000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 160000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 128000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 144000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 80000;
                }
            }

            else if (BitrateIndex == 10)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 320000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 192000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 160000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 112000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 384000;
                }
            }

            else if (BitrateIndex == 11)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 352000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 224000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 192000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 176000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 112000;
                }
            }

            else if (BitrateIndex == 12)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 384000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 256000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 224000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 192000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 128000;
                }
            }

            else if (BitrateIndex == 13)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 416000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 320000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 256000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 224000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 114000;
                }
            }

            else if (BitrateIndex == 14)
            {
                if ((MPEGVersionID == 3) && (LayerID == 3))
                {
                    result = 448000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 2))
                {
                    result = 384000;
                }
                else if ((MPEGVersionID == 3) && (LayerID == 1))
                {
                    result = 320000;
                }
                else if ((MPEGVersionID == 2) && (LayerID == 3))
                {
                    result = 256000;
                }
                else if ((MPEGVersionID == 2) && ((LayerID == 2) || (LayerID == 1)))
                {
                    result = 160000;
                }
            }

            else
            {
                // Reached only by index 15, since a four-bit index cannot exceed 15.
                result = -1;
            }


            return result;
        }

        /// <summary>
        /// 읽어들인 Audio Frame Header 4바이트에서 샘플링 주파수를 반환하는 함수.
        /// </summary>
        /// <param name="AAUHeader">ID3V1 에서의 audio frame header 4바이트</param>
        /// <returns>samplingFreq</returns>
        private int GetSamplingFreq(byte[] AAUHeader, uint MPEGVersionID)
        {
            int SamplingFreqIndex = (AAUHeader[2] << 4 >> 30);
            // Each index branch tests only versions 3, 2 and 0, so version 1 leaves the result at
            // 0, and index 3 gives -1 for every version. For index 0, version 3 gives 44100,
            // version 2 gives 22050 and version 0 gives 11025.
            int result = 0;

            if (SamplingFreqIndex == 0)
            {
                if (MPEGVersionID == 3)
                {
                    result = 44100;
                }
                else if (MPEGVersionID == 2)
                {
                    result = 22050;
                }
                else if (MPEGVersionID == 0)
                {
                    result = 11025;
                }
            }

            else if (SamplingFreqIndex == 1)
            {
                if (MPEGVersionID == 3)
                {
                    result = 48000;
                }
                else if (MPEGVersionID == 2)
                {
                    result = 24000;
                }
                else if (MPEGVersionID == 0)
                {
                    result = 12000;
                }
            }

            else if (SamplingFreqIndex == 2)
            {
                if (MPEGVersionID == 3)
                {
                    result = 32000;
                }
                else if (MPEGVersionID == 2)
                {
                    result = 16000;
                }
                else if (MPEGVersionID == 0)
                {
                    result = 8000;
                }
            }

            else if (SamplingFreqIndex == 3)
            {
                result = -1;	// Error
            }

            return result;
        }

        /// <summary>
        /// Audio Frame Header 4바이트에서 패딩을 둘 공간이 있는지 알려주는 함수.
        /// </summary>
        /// <returns>Padding</returns>
        private int GetPaddingSize(byte[] AAUHeader)
        {
            int Padding = 0;

            // Bit 1 of byte 2, so the result is 0 or 1; byte 2 = 0x92 gives 1.
            Padding = ((AAUHeader[2] & (1 << 1)) >> 1);

            return Padding;
        }

        /// <summary>
        /// 읽어들인 Audio Frame Header 4바이트에서 Channel 갯수가 몇개인지 알려주는 정수를 반환하는 함수.
        /// </summary>
        /// <returns>ChnanelID</returns>
        private int GetChanelID(byte[] AAUHeader)
        {
            int ChannelID = 0;

            // The top two bits of byte 3, a value from 0 to 3; byte 3 = 0xC4 gives 3.
            ChannelID = AAUHeader[3] >> 6;

            return ChannelID;
        }
    }
}
