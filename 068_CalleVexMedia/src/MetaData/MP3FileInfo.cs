/*
 * Reads and writes tag metadata, artwork and mood labels for audio files by driving a COM tag
 * library object. For protected files it parses the MPEG stream itself through DRMManager.
 * GetFileInfo and the artwork getters first call ReadFile, which asks DRMManager for the file's
 * protection type. It then either lets the COM object read the file, or opens the file through
 * DRMManager and fills the COM object's properties from the ID3v1 tag, the ID3v2 tag and the first
 * MPEG frame header. The COM object's properties, the last frame header, _dataBegin and
 * _isInitialized are shared instance state carried from one call to the next, so one instance
 * handles one file at a time.
 */
using System;
using MP3FileInfoCOMLib;
using CalleVex.Common.Data;
using CalleVex.Media.DRM;
using System.Runtime.InteropServices;
using System.Text;
using CalleVex.Media.Play;

namespace CalleVex.Media.MetaData
{
    public class MP3FileInfo
    {
        /// <summary>
        /// Selects which signature IsExist_ID3Tag looks for: "TAG" 128 bytes before the end of the
        /// file for Ver1, or "ID3" at offset 0 for Ver2.
        /// </summary>
        private enum ID3TagVer
        {
            Ver1,
            Ver2,
        };

        /// <summary>
        /// 1. Mpeg Audio 
        /// 2. Mpeg Video
        /// 3. WM Audio 
        /// 4. WM Video 
        /// 5. Ogg Audio 
        /// 6. Wave 
        /// 7. Streaming
        /// 8. Unknown
        /// 9. Unlicensed
        /// 10. File not found
        /// 11. AAC
        /// 12. FLAC
        /// </summary>
        private enum MediaKind
        {
            MPEG_Audio = 1,
            MPEG_Video = 2,
            WM_Audio = 3,
            WM_Video = 4,
            OGG_Audio = 5,
            WAVE = 6,
            STREAMING = 7,
            UNKNOWN = 8,
            UNLICENCED_DRM = 9,
            FILENOTFOUND = 10,
            AAC = 11,
            FLAC = 12
        };

        private enum Mpeg_Layers
        {
            MPEGLAYER_FALSE = -1,
            MPEGLAYER_UNDEFINED = 0,
            MPEGLAYER_III = 1,
            MPEGLAYER_II = 2,
            MPEGLAYER_I = 3
        }

        /// <summary>
        /// The ordinals 0, 1 and 2 are cast and passed as the origin argument of DRMManager.Seek,
        /// so the members must stay in the order begin, current, end.
        /// </summary>
        private enum SeekPosition
        {
            begin,
            current,
            end,
        }

        private DRMManager _drmManager;
        private MP3FileInfoManagerClass _mp3Lib;

        /// <summary>
        /// The _moodString array already exists here because its field initializer runs before this
        /// body; the four labels are looked up by SetMoodInfo(MusicInfo) at index MoodType - 1.
        /// </summary>
        public MP3FileInfo()
        {
            _drmManager = new DRMManager();
            _mp3Lib = new MP3FileInfoManagerClass();

            _moodString[0] = "신나는곡";
            _moodString[1] = "열정적인곡";
            _moodString[2] = "감미로운곡";
            _moodString[3] = "조용한곡";
        }

        ~MP3FileInfo()
        {
            DisposeComObject();
        }

        /// <summary>
        /// Can be called before finalization to let go of the COM object early; after it, _mp3Lib
        /// is null, so methods that touch it throw, or return false where they catch.
        /// </summary>
        public void DisposeComObject()
        {
            // Only a COM server is released (the stand-in is a plain object).
            if (_mp3Lib != null && Marshal.IsComObject(_mp3Lib))
            {
                Marshal.ReleaseComObject(_mp3Lib);
            }
            _mp3Lib = null;
        }

        /// <summary>
        /// Holds the protection type that the most recent ReadFile call got from DRMManager.
        /// </summary>
        private DRMManager._enumDRMType _drmType;

        /// <summary>
        /// Fills musicInfo from the COM object after ReadFile has loaded it and returns false on an
        /// empty path, on an unprotected read failure or on any exception. Play length comes from
        /// the COM object's computed play time for protected files, and from the BASS length probe
        /// otherwise.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }
            try
            {
                if (!ReadFile(musicInfo.FilePath))
                {
                    // On the protected branch ReadFile sets bIsProtected to 1, so a failed read of
                    // such a file is recorded as a license error while the remaining fields are
                    // still copied below.
                    if (_mp3Lib.bIsProtected == 1f)
                    {
                        musicInfo.FileStateValue = (int)EFileState.DRMLicenseError;
                    }
                    else
                    {
                        return false;
                    }
                }
                {
                    if (_mp3Lib.bIsProtected == 1f)
                    {
                        long createDate = 0;
                        long expireDate = 0;
                        // IsSubScription fills the two dates by ref; only its true/false result is
                        // used here to pick the media property.
                        if (_drmManager.IsSubScription(musicInfo.FilePath, ref createDate, ref expireDate))
                        {
                            musicInfo.MediaProperty = (int)EMediaProperty.MP_SUBSCRIPTION;
                        }
                        else
                        {
                            musicInfo.MediaProperty = (int)EMediaProperty.MP_DRM_PROTECTED;
                        }
                    }

                    musicInfo.Title = _mp3Lib.Title;
                    musicInfo.Album = _mp3Lib.Album;
                    musicInfo.Artist = _mp3Lib.Artist;
                    musicInfo.AlbumArtist = _mp3Lib.AlbumArtist;
                    musicInfo.Genre = _mp3Lib.Genre;
                    musicInfo.Composer = _mp3Lib.Composer;
                    musicInfo.Comment = _mp3Lib.Comments;
                    musicInfo.Lyrics = _mp3Lib.Lyrics;
                    musicInfo.TrackNo = (int)_mp3Lib.nTrackNumber;
                    musicInfo.TotalTrack = (int)_mp3Lib.nTotalTrackNumber;
                    musicInfo.Year = (int)_mp3Lib.nYear;
                    musicInfo.StreamChannelCount = (int)_mp3Lib.nMediaChannel;
                    musicInfo.BPM = (int)_mp3Lib.nBPM;
                    musicInfo.SampleRate = _mp3Lib.fMediaSampleRate;
                    musicInfo.Bitrate = (int)_mp3Lib.nMediaBitRate;

                    /// 암호화일 경우 SDK COM을 통해 받은 Playtime을 활용한다.
                    if (_mp3Lib.bIsProtected == 1f)
                    {
                        musicInfo.PlayLength = _mp3Lib.lMediaPlayTime;
                    }
                    else
                    {
                        musicInfo.PlayLength = BassManager.Instance.GetMusicLength(musicInfo.FilePath);
                    }

                    musicInfo.AlbumArtPath = _mp3Lib.ArtworkPath;
                    musicInfo.GracenoteTagID = _mp3Lib.GracenoteFileID;
                    musicInfo.MoodType = (int)_mp3Lib.nBPM;
                    /// Multiple image 유무 판별하여 
                    /// 각 타입의 이미지를 읽는다.
                    if (_mp3Lib.nNumOfAttachedPicture == 1f)
                    {
                        GetAnyExistingArtworkImage(out musicInfo.AlbumArtBuffer);
                    }
                    else if (_mp3Lib.nNumOfAttachedPicture > 1f)
                    {
                        GetArtworkImage(out musicInfo.AlbumArtBuffer, ID3_PictureType.ID3PT_ALBUMART);
                        GetArtworkImage(out musicInfo.AlbumArtistArtBuffer, ID3_PictureType.ID3PT_ALBUMARTIST);
                        GetArtworkImage(out musicInfo.ArtistArtBuffer, ID3_PictureType.ID3PT_SONGARTIST);
                        if (musicInfo.AlbumArtBuffer == null && musicInfo.AlbumArtistArtBuffer == null && musicInfo.ArtistArtBuffer == null)
                        {
                            GetAnyExistingArtworkImage(out musicInfo.AlbumArtBuffer);
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the fields into the COM object and commits them with one WriteFile call, whose
        /// result below 1 counts as failure; the two flags pick whether lyrics and artwork are
        /// changed and are also passed to WriteFile as 0 or 1.
        /// </summary>
        public bool SetFileInfo(MusicInfo musicInfo, bool isUpdateLyrics, bool isUpdateAlbumArt)
        {
            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }
            try
            {
                _mp3Lib.FilePath = musicInfo.FilePath;
                _mp3Lib.Title = musicInfo.Title;
                _mp3Lib.Album = musicInfo.Album;
                _mp3Lib.Artist = musicInfo.Artist;
                _mp3Lib.AlbumArtist = musicInfo.AlbumArtist;
                _mp3Lib.Genre = musicInfo.Genre;
                _mp3Lib.Composer = musicInfo.Composer;
                _mp3Lib.Comments = musicInfo.Comment;
                if (isUpdateLyrics)
                {
                    _mp3Lib.Lyrics = musicInfo.Lyrics;
                }
                _mp3Lib.nTrackNumber = (float)musicInfo.TrackNo;
                _mp3Lib.nTotalTrackNumber = (float)musicInfo.TotalTrack;
                _mp3Lib.nYear = (float)musicInfo.Year;
                // The tag ID is written only when the COM object already holds a non-empty one,
                // for example from a prior GetFileInfo on the same instance.
                if (!string.IsNullOrEmpty(_mp3Lib.GracenoteFileID))
                {
                    _mp3Lib.GracenoteFileID = musicInfo.GracenoteTagID;
                }
                // The artwork is staged on the COM object before WriteFile, so it goes out in the
                // same write as the text fields.
                if (isUpdateAlbumArt)
                {
                    SetArtworkImage(musicInfo.AlbumArtBuffer, ID3_PictureType.ID3PT_ALBUMART);
                    SetArtworkImage(musicInfo.AlbumArtistArtBuffer, ID3_PictureType.ID3PT_ALBUMARTIST);
                    SetArtworkImage(musicInfo.ArtistArtBuffer, ID3_PictureType.ID3PT_SONGARTIST);
                }
                int result = _mp3Lib.WriteFile(Convert.ToInt32(isUpdateLyrics), Convert.ToInt32(isUpdateAlbumArt));

                if (result < 1)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            return true;
        }

        public bool ResizeAlbumArtForDevice(byte[] header, byte[] resizeHeader, ref uint len, int width, int height)
        {
            return true;
        }

        /// <summary>
        /// Enum.GetValues yields the picture types in ascending order of value; the first type that
        /// gives a byte array wins. If none does, the buffer is null and the result is false.
        /// </summary>
        private bool GetAnyExistingArtworkImage(out byte[] imgBuffer)
        {
            foreach (ID3_PictureType type in Enum.GetValues(typeof(ID3_PictureType)))
            {
                GetArtworkImage(out imgBuffer, type);
                if (imgBuffer != null)
                {
                    return true;
                }
            }
            imgBuffer = null;
            return false;
        }

        /// <summary>
        /// Returns false with a null buffer until some ReadFile call has set _isInitialized; that
        /// flag is never cleared, so later calls rely on whatever file the COM object last read.
        /// </summary>
        private bool GetArtworkImage(out byte[] imgBuffer, ID3_PictureType pictureType)
        {
            imgBuffer = null;
            if (!_isInitialized)
            {
                return false;
            }

            object rawData;
            uint nSize = 0;
            // The COM call hands the picture back as an object wrapping a SAFEARRAY; the size it
            // reports is not used, and anything that is not a byte array counts as no picture.
            _mp3Lib.GetArtworkImageBySafeArray((uint)pictureType, out rawData, out nSize);

            imgBuffer = rawData as byte[];
            if (imgBuffer == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any artwork that the file holds, album art first (as My Computer's thumbnails ask).
        /// </summary>
        public bool GetArtworkImage(string filePath, ref byte[] imgBuffer)
        {
            if (!ReadFile(filePath))
                return false;
            return GetAnyExistingArtworkImage(out imgBuffer);
        }

        /// <summary>
        /// Returns false only when ReadFile fails and the COM object marks the file as protected.
        /// In that case no artwork is extracted; every other successful read falls through to the
        /// private extractor.
        /// </summary>
        public bool GetArtworkImage(string filePath, out byte[] imgBuffer, ID3_PictureType pictureType)
        {
            imgBuffer = null;
            try
            {
                bool isDrmFile = false;
                if (!ReadFile(filePath))
                {
                    if (_mp3Lib.bIsProtected == 1f)
                    {
                        isDrmFile = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                {
                    if (!isDrmFile)
                    {
                        return GetArtworkImage(out imgBuffer, pictureType);
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Stages one picture for pictureType on the COM object for filePath; nothing here calls
        /// WriteFile, so the change takes effect only through a later write such as SetFileInfo.
        /// </summary>
        public bool SetArtworkImage(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            int result = 0;

            _mp3Lib.FilePath = filePath;
            if (imgBuffer != null)
            {
                // Marshal.SizeOf of a byte is 1, so bufferSize equals the array length, e.g.
                // 40,000 bytes of image give a 40,000-byte unmanaged block.
                int bufferSize = Marshal.SizeOf(imgBuffer[0]) * imgBuffer.Length;
                IntPtr pBuffer = Marshal.AllocCoTaskMem(bufferSize);
                Marshal.Copy(imgBuffer, 0, pBuffer, bufferSize);

                // The format string is always "jpg" whatever the bytes hold; the unmanaged block
                // is freed right after the call, so it lives only for the duration of that call.
                result = _mp3Lib.SetArtworkImage(pBuffer, (uint)bufferSize, "jpg", (uint)pictureType);

                Marshal.FreeCoTaskMem(pBuffer);
            }
            else
            {
                // A null buffer passes a zero pointer, zero length and empty format for that
                // picture type.
                result = _mp3Lib.SetArtworkImage(IntPtr.Zero, 0, "", (uint)pictureType);
            }

            if (result < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same staging as the overload above, but it acts on whatever file path the COM object
        /// already holds; SetFileInfo calls it after setting FilePath.
        /// </summary>
        public bool SetArtworkImage(byte[] imgBuffer, ID3_PictureType pictureType)
        {
            int result;

            if (imgBuffer != null)
            {
                int bufferSize = Marshal.SizeOf(imgBuffer[0]) * imgBuffer.Length;
                IntPtr pBuffer = Marshal.AllocCoTaskMem(bufferSize);
                Marshal.Copy(imgBuffer, 0, pBuffer, bufferSize);

                result = _mp3Lib.SetArtworkImage(pBuffer, (uint)bufferSize, "jpg", (uint)pictureType);

                Marshal.FreeCoTaskMem(pBuffer);
            }
            else
            {
                result = _mp3Lib.SetArtworkImage(IntPtr.Zero, 0, "", (uint)pictureType);
            }

            if (result < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Four mood labels; the position in the array matches the mood type minus one, so type 1
        /// uses index 0 and type 4 uses index 3.
        /// </summary>
        private string[] _moodString = new string[4];

        /// <summary>
        /// Works on the file path the COM object currently holds, with version string "1.0" and the
        /// built-in label for the type; types outside 1 to 4 return false without calling the COM
        /// object.
        /// </summary>
        public bool SetMoodInfo(MusicInfo musicInfo)
        {
            if ((musicInfo.MoodType < 1) || musicInfo.MoodType > 4)
            {
                return false;
            }

            int result = _mp3Lib.SetMoodInfo("1.0", (uint)musicInfo.MoodType, _moodString[musicInfo.MoodType - 1]);
            if (result < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the overload above, it passes the path and the label straight from the caller to
        /// the COM object.
        /// </summary>
        public bool SetMoodInfo(string strFilePath, int nMoodType, string strMoodString)
        {
            if ((nMoodType < 1) || nMoodType > 4)
            {
                /// 분위기 정보 없음
                return false;
            }

            int result = _mp3Lib.SetMoodInfo_ThisFile(strFilePath, (uint)nMoodType, strMoodString);

            if (result < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the file's tags are now available through the COM object. For an
        /// unprotected file, a zero-length BASS probe returns false without touching the COM
        /// object; otherwise the COM read result 1 or -6 counts as success. For a protected file,
        /// the stream is parsed through DRMManager. The NetSync type returns false and leaves all
        /// state as it was.
        /// </summary>
        private bool ReadFile(string filePath)
        {
            if (_drmManager == null)
            {
                return false;
            }

            bool isDrmFile = false;
            _drmType = (DRMManager._enumDRMType)_drmManager.GetDRMType(filePath);

            switch (_drmType)
            {
                /// 비암호화 파일
                ///
                case DRMManager._enumDRMType.NonDRM:
                    CheckMP3FileByBassLibrary(filePath);
                    // CheckMP3FileByBassLibrary sets nMediaKind to 0 exactly when BASS reports no
                    // length, so zero here means the file could not be measured.
                    if (_mp3Lib.nMediaKind == 0f)
                    {
                        isDrmFile = false;
                    }
                    else
                    {
                        _mp3Lib.bIsProtected = 0f;
                        int nRet = _mp3Lib.ReadFile(filePath);
                        if (nRet == 1 || nRet == -6)
                        {
                            isDrmFile = true;
                        }
                        _isInitialized = true;
                    }
                    break;

                /// 암호화 파일
                ///
                case DRMManager._enumDRMType.SyteBex:
                    _mp3Lib.bIsProtected = 1f;
                    _mp3Lib.FilePath = filePath;
                    // FileExt takes the text from the last '.' on, dot included, e.g. ".mp3" for
                    // "song.mp3".
                    _mp3Lib.FileExt = filePath.Substring(filePath.LastIndexOf('.'));
                    isDrmFile = ReadDRMFile(filePath);
                    _isInitialized = true;
                    break;

                case DRMManager._enumDRMType.NetSync:
                    break;
            }

            return isDrmFile;
        }

        /// <summary>
        /// Uses BASS only as a probe: any positive length sets nMediaKind to 16777216; zero or less
        /// sets it to 0.
        /// </summary>
        public bool CheckMP3FileByBassLibrary(string fileName)
        {
            bool isMp3File = false;
            long lTotalTime = BassManager.Instance.GetMusicLength(fileName);
            if (lTotalTime > 0)
            {
                _mp3Lib.nMediaKind = 16777216f;
                isMp3File = true;
            }
            else
            {
                _mp3Lib.nMediaKind = 0f;
            }

            return isMp3File;
        }

        /// <summary>
        /// Returns true whether or not Open succeeds. The three readers must run in this order:
        /// Read_Tag_ID3V2 sets _dataBegin, the mode bits, nMpegVersion and the sample rate, and
        /// CheckVBR reads them all.
        /// </summary>
        private bool ReadDRMFile(string fileName)
        {
            // 복호입 파일을 연다.
            if (_drmManager.Open(fileName) != -1)
            {
                // These two fields are reset so that a file without an ID3v2 tag is measured from
                // offset 0 with an all-zero header, which gives CheckVBR a bitrate of 0 and a play
                // time of 0.
                _headerBits = 0;
                _dataBegin = 0;
                Read_Tag_ID3V1();
                Read_Tag_ID3V2();
                CheckVBR();
                // Close FileStream
                _drmManager.Close();
            }
            return true;
        }

        /// <summary>
        /// Fills the COM object from the fixed 128-byte ID3v1 block at the end of the file. Setting
        /// nMediaKind to 1 here also lets Read_Tag_ID3V2 pass its media-kind check later, even when
        /// its own sync test fails.
        /// </summary>
        private bool Read_Tag_ID3V1()
        {
            if (!IsExist_ID3Tag(ID3TagVer.Ver1))
            {
                return false;
            }

            _mp3Lib.nMediaKind = 1f;
            // The last two bytes of the file are read as track number and genre, e.g. bytes 05 11
            // give track 5 and genre 17.
            byte[] buffer = ReadByteFromDRMFile(2, -1 * 2, (int)SeekPosition.end);
            _mp3Lib.nTrackNumber = (float)buffer[0];
            _mp3Lib.nGenre = (float)buffer[1];
            // GetV1Tag offsets count from the title start, 125 bytes before the end, so title,
            // artist, album, year and comment sit at 125, 95, 65, 35 and 31 bytes from the end.
            _mp3Lib.Title = GetV1Tag(0, 30);
            _mp3Lib.Artist = GetV1Tag(30, 30);
            _mp3Lib.Album = GetV1Tag(60, 30);
            // A year that is blank or not numeric after trimming nulls and spaces is stored as -1.
            string yearTag = GetV1Tag(90, 4).Trim('\0', ' ');
            int year;
            if (!string.IsNullOrEmpty(yearTag) && int.TryParse(yearTag, out year))
            {
                _mp3Lib.nYear = (float)year;
            }
            else
            {
                _mp3Lib.nYear = -1;
            }
            _mp3Lib.Comments = GetV1Tag(94, 30);

            return true;
        }

        private int _dataBegin;
        /// <summary>
        /// Bitrates in kbps, indexed as [version bits &amp; 1, layer bits - 1, bitrate index].
        /// Version bits 3 select row 1 and 0 or 2 select row 0; layer bits 1, 2 and 3 select Layer
        /// III, II and I. Index 0 is 0, and index 15 has no entry because TestValidHeader rejects
        /// it.
        /// </summary>
        private short[,,] _bitRates = new short[2, 3, 15]{
                                                                                                {    /* Mpeg 2 and 2.5 Layer 3 */
                                                                                                    {0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160},
                                                                                                    /* Mpeg 2 and 2.5 Layer 2 */
                                                                                                    {0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160},
                                                                                                    /* Mpeg 2 and 2.5 Layer 1 */
                                                                                                    {0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256}
                                                                                                    },
                                                                                            {    /* Mpeg 1 Layer 3 */
                                                                                                {0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320},
                                                                                                /* Mpeg 1 Layer 2 */
                                                                                                {0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384},
                                                                                                /* Mpeg 1 Layer 1 */
                                                                                                {0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448}
                                                                                            }
                                                                                        };

        /// <summary>
        /// Sample rates in Hz, indexed as [version bits, frequency bits]; the all-zero reserved row
        /// makes GetFrameLength return 0, and frequency bits 3 are rejected by TestValidHeader.
        /// </summary>
        private int[,] _frequency = new int[,]{
                                                                            {11025, 12000, 8000},					// MPEG-2.5
                                                                            {0, 0, 0},											// Reserved
                                                                            {22050, 24000, 16000},					// MPEG-2
                                                                            {44100, 48000, 32000}						// MPEG-1
                                                                        };

        /// <summary>
        /// Last four header bytes as read by TestValidHeader or Read_Tag_ID3V2; every Get...Bits
        /// method decodes this value, so their results always describe the most recently tested
        /// header.
        /// </summary>
        private long _headerBits;
        private byte _layer;
        private byte _modeBits;
        private bool _isInitialized;

        /// <summary>
        /// The returned array is sized by the byte count Read reports, so near the end of the file
        /// it can be shorter than readByte; from is a SeekPosition ordinal.
        /// </summary>
        private byte[] ReadByteFromDRMFile(int readByte, long offset, long from)
        {
            IntPtr data = Marshal.AllocHGlobal(readByte);
            _drmManager.Seek(offset, from);

            readByte = _drmManager.Read(data, readByte, IntPtr.Zero);
            byte[] buffer = new byte[readByte];
            Marshal.Copy(data, buffer, 0, buffer.Length);
            Marshal.FreeHGlobal(data);

            return buffer;
        }

        /// <summary>
        /// Decodes with Encoding.Default; the char array has one slot per byte and the whole array
        /// becomes the string, so slots the decoder leaves unfilled stay '\0' and trailing nulls or
        /// spaces are kept.
        /// </summary>
        private string GetV1Tag(int pos, int length)
        {
            byte[] tag = ReadByteFromDRMFile(length, (-1 * 125) + pos, (int)SeekPosition.end);

            System.Text.Encoding encoding = System.Text.Encoding.Default;
            System.Text.Decoder decoder = encoding.GetDecoder();
            char[] parsingChars = new char[tag.Length];
            int Out = 0;
            int charActual = 0;
            bool isComplete = false;
            decoder.Convert(tag, 0, tag.Length, parsingChars, 0, tag.Length, true, out Out, out charActual, out isComplete);
            string s = new string(parsingChars);
            return s;
        }

        /// <summary>
        /// Compares the first three bytes at the tag position with the ASCII signature; only those
        /// three bytes take part.
        /// </summary>
        private bool IsExist_ID3Tag(ID3TagVer tagVer)
        {
            bool isExist = false;
            byte[] buffer = null;
            string compareStr = string.Empty;
            if (tagVer == ID3TagVer.Ver1)
            {
                buffer = ReadByteFromDRMFile(3, -1 * 128, (int)SeekPosition.end);
                compareStr = "TAG";
            }
            else if (tagVer == ID3TagVer.Ver2)
            {
                buffer = ReadByteFromDRMFile(3, 0, (int)SeekPosition.begin);
                compareStr = "ID3";
            }
            else
            {
                return false;
            }

            System.Text.Encoding encoding = System.Text.Encoding.Default;
            byte[] compare = encoding.GetBytes(compareStr.ToCharArray());
            if (IsEqualByteArray(buffer, compare, compare.Length))
            {
                isExist = true;
            }

            return isExist;
        }

        /// <summary>
        /// Adds the 10-byte header to the synchsafe size, in which each byte carries 7 bits; e.g.
        /// size bytes 00 00 02 01 give (2 &lt;&lt; 7) | 1 = 257, so the tag spans 267 bytes.
        /// </summary>
        private long GetID3V2TagSize()
        {
            long tagSize = 0;
            byte[] idV2 = ReadByteFromDRMFile(10, 0, (int)SeekPosition.begin);

            // Calculate Size : ( idV2[6] << 21 ) | ( idV2[7] << 14 ) | ( idV2[8] << 7 ) | ( idV2[9] );
            tagSize = ( ( (idV2[6] & (byte)0xFF) << 21 ) | ( (idV2[7] & (byte)0xFF) << 14 ) | ( (idV2[8] & (byte)0xFF) << 7 ) | ( (idV2[9] & (byte)0xFF) ) ) + 10;

            return tagSize;
        }

        /// <summary>
        /// Walks one byte at a time from the end of the ID3v2 tag and accepts a position only when
        /// a valid header there is followed by another valid header one frame length further on. It
        /// gives up with -1 at the end of the file or more than 100,000 bytes past the tag. E.g.
        /// with a 267-byte tag and a 417-byte frame, offset 267 is confirmed by the header at 684.
        /// </summary>
        private long GetValidHeader(long id3v2TagSize)
        {
            byte[] mpegHdr = null;
            byte[] mpeg2Hdr = null;
            long mpeg2HdrPos = 0;
            long end_position = -1;
            long fileSize = _drmManager.GetLength();
            end_position = id3v2TagSize - 1;

            while (true)
            {
                // Go higher the current frame
                end_position += 1;

                // When there's no more frames, exit
                if (end_position >= fileSize)
                {
                    end_position = -1;
                }
                else if ((end_position - id3v2TagSize) > 100000)
                {
                    end_position = -1;
                }
                else
                {
                    mpegHdr = ReadByteFromDRMFile(4, end_position, (int)SeekPosition.begin);

                    // if not Header Frame iteration continue
                    if (!TestValidHeader(mpegHdr))
                    {
                        continue;
                    }
                }

                // if found break;
                if (end_position == -1)
                {
                    break;
                }
                // GetFrameLength decodes _headerBits, which TestValidHeader has just set from the
                // first candidate, so the step uses that header's own bitrate and sample rate.
                mpeg2HdrPos = end_position + GetFrameLength();

                if (mpeg2HdrPos >= fileSize)
                {
                    end_position = -1;
                    break;
                }

                mpeg2Hdr = ReadByteFromDRMFile(4, mpeg2HdrPos, (int)SeekPosition.begin);

                if (TestValidHeader(mpeg2Hdr))
                {
                    break;
                }
            }

            return end_position;
        }

        /// <summary>
        /// Besides testing, it replaces _headerBits. Rejected are a missing 11-bit sync, version
        /// 01, layer 00, bitrate index 0 or 15, frequency index 3 and emphasis 10. E.g. FF FB 90 64
        /// passes: version 3, layer 1, bitrate 9, frequency 0.
        /// </summary>
        private bool TestValidHeader(byte[] hdr2Buff)
        {
            // Test Frame Header Sync 11 bits (FFE=1111 1111 1110)
            _headerBits = GetHeaderAsBits(hdr2Buff);
            return Convert.ToBoolean(
                                ((GetFrameSyncBits() & 0x7FF) == 0x7FF)
                            &&	((GetVersionBits() & 0x3) != 0x1)
                            &&	((GetLayerBits() & 0x3) != 0x0)
                            &&	((GetBitrateBits() & 0xF) != 0x000)
                            &&	((GetBitrateBits() & 0xF) != 0x00F)
                            &&	((GetFrequencyBits() & 0x3) != 0x003)
                            &&	!((GetEmphasisBits() & 0x3) == 0x0002)
                        );
        }

        /// <summary>
        /// Joins the bytes big-endian; with a first byte of 0xFF the int result is negative and is
        /// sign-extended to long, and the getters mask after shifting so only the low 32 bits
        /// matter.
        /// </summary>
        private long GetHeaderAsBits(byte[] header)
        {
            return (((header[0] & (byte)0xFF) << 24) | ((header[1] & (byte)0xFF)) << 16 | ((header[2] & (byte)0xFF) << 8) | header[3] & (byte)0xFF);
        }

        /// <summary>
        /// Frame size in bytes from the current header: 144 × bitrate / sample rate plus padding,
        /// or 4 × (12 × bitrate / rate + padding) for layer bits 3. E.g. FF FB 90 64 gives 144 ×
        /// 128000 / 44100 = 417.96, cast to 417. Version bits other than 3 halve the result, and
        /// the reserved frequency row gives 0.
        /// </summary>
        private long GetFrameLength()
        {
            if (Convert.ToBoolean(_frequency[GetVersionBits(), GetFrequencyBits()]))
            {
                int frameLength = (int)(((GetLayerBits() == 3) ? 4 : 1) *
                                                                        (
                                                                            ((GetLayerBits() == 3) ? 12 : 144) * (1000.0 * (float)_bitRates[GetVersionBits() & 0x1, GetLayerBits() - 1, GetBitrateBits()] / (float)_frequency[GetVersionBits(), GetFrequencyBits()])
                                                                        ) +
                                                                        GetPaddingBits() * ((GetLayerBits() == 3) ? 4 : 1));

                if (GetVersionBits() == 3)
                {
                    return frameLength;
                }
                return frameLength / 2;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Compares only the first length bytes, so both arrays must hold at least that many.
        /// </summary>
        private bool IsEqualByteArray(byte[] byteArray_A, byte[] byteArray_B, int length)
        {
            for (int idx = 0; idx < length; idx++)
            {
                if (byteArray_A[idx] != byteArray_B[idx])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks for a "Xing" marker after the first frame's header and side info and derives
        /// nMediaBitRate in bits per second, then the play time in seconds as audio bytes × 8 /
        /// bitrate. It also stores the file size on the COM object.
        /// </summary>
        public void CheckVBR()
        {
            // header size(4bytes) + sideinfo size
            long headerSize = _dataBegin + 4;
            long lFileSize = _drmManager.GetLength();
            _mp3Lib.lMediaSize = (int)lFileSize;

            // The side-info size depends on the MPEG version and whether mode bits 3 mark a single
            // channel: 17 or 32 bytes when nMpegVersion is 3, 9 or 17 otherwise.
            if (_mp3Lib.nMpegVersion == 3f)
            {
                if (_modeBits == 3)
                {
                    headerSize += 17;
                }
                else
                {
                    headerSize += 32;
                }
            }
            else
            {
                if (_modeBits == 3)
                {
                    headerSize += 9;
                }
                else
                {
                    headerSize += 17;
                }
            }

            byte[] xing = ReadByteFromDRMFile(12, headerSize, (int)SeekPosition.begin);

            // 파일 압축 타입을 확인한다
            System.Text.Encoding encoding = System.Text.Encoding.Default;
            byte[] compare = encoding.GetBytes("Xing".ToCharArray());
            if (xing != null && xing.Length >= compare.Length && IsEqualByteArray(xing, compare, compare.Length))
            {
                // The frame count is the big-endian value in bytes 8 to 11 of the Xing block. E.g.
                // 3,999,733 audio bytes over 9,000 frames give 444.41 bytes per frame; × 44,100 /
                // 144 makes about 136,102 bit/s and a play time of 235 seconds.
                int frames = ((xing[8] & (byte)0xFF) << 24) | ((xing[9] & (byte)0xFF) << 16) | ((xing[10] & (byte)0xFF) << 8) | xing[11] & (byte)0xFF;
                // VBR
                float framesFloat = (float)(lFileSize - _dataBegin) / (float)frames;
                float frameCount = (float)((GetLayerBits() == 3) ? 12.0 : 144.0);
                _mp3Lib.bIsVBR = 1;
                _mp3Lib.nMediaBitRate = (int)(framesFloat * _mp3Lib.fMediaSampleRate) / frameCount;
            }
            else
            {
                // Without the marker the header's table rate is used, e.g. 128 kbps gives 128,000
                // and, for 3,999,733 audio bytes, 31,997,864 / 128,000 = 249 seconds after integer
                // division; layer bits 0 give 0.
                int bitrate = (GetLayerBits() == 0) ? 0 : _bitRates[(int)_mp3Lib.nMpegVersion & 0x1, GetLayerBits() - 1, GetBitrateBits()];
                _mp3Lib.nMediaBitRate = (float)(bitrate * 1000);
            }

            long nPlayTime = 0;
            // A bitrate of 0 leaves the play time at 0 instead of dividing by zero.
            if (_mp3Lib.nMediaBitRate > 0)
            {
                nPlayTime = ((int)lFileSize - _dataBegin) * 8 / (long)(_mp3Lib.nMediaBitRate);
            }

            _mp3Lib.lMediaPlayTime = (int)nPlayTime;
        }

        /// <summary>
        /// Locates the first confirmed frame after the tag, decodes its header into the COM
        /// object's version, layer, channel and sample-rate properties, and then hands the raw tag
        /// bytes to the COM parser. It returns false when there is no "ID3" signature, when no MPEG
        /// header was accepted, or when the tag size is not positive.
        /// </summary>
        private bool Read_Tag_ID3V2()
        {
            if (!IsExist_ID3Tag(ID3TagVer.Ver2))
            {
                return false;
            }

            long tagSize = GetID3V2TagSize();
            _dataBegin = (int)GetValidHeader(tagSize);

            byte[] mpeg2Hdr = ReadByteFromDRMFile(4, _dataBegin, (int)SeekPosition.begin);
            // Tests the 11 sync bits again on the bytes at _dataBegin: byte 0 shifted left 3
            // joined with the top 3 bits of byte 1 must equal 0x7FF.
            if ((((mpeg2Hdr[0] & (byte)0xFF) << 3) | ((mpeg2Hdr[1] >> 5) & (byte)0xFF)) == 0x7FF)
            {
                _mp3Lib.nMediaKind = 1f;
                _headerBits = GetHeaderAsBits(mpeg2Hdr);
                _mp3Lib.nMpegVersion = (float)((_headerBits >> 19) & 0x3L);
                _mp3Lib.nMediaVersion = _mp3Lib.nMpegVersion;
                // Layer bits 1, 2 and 3 give _layer 3, 2 and 1, which the chain below maps to
                // nMpegLayer 1, 2 and 3; layer bits 0 give 4 and fall to 1.
                _layer = (byte)(4 - Convert.ToByte(GetLayerBits()));
                _modeBits = Convert.ToByte((_headerBits >> 6) & 0x3L);
            }

            if (_mp3Lib.nMediaKind != 1f)
            {
                return false;
            }

            if (_layer == 0x01)
            {
                _mp3Lib.nMpegLayer = 3f;
            }
            else if (_layer == 0x02)
            {
                _mp3Lib.nMpegLayer = 2f;
            }
            else if (_layer == 0x03)
            {
                _mp3Lib.nMpegLayer = 1f;
            }
            else
            {
                _mp3Lib.nMpegLayer = 1f;
            }

            _mp3Lib.nMediaChannel = (float)_modeBits;
            _mp3Lib.fMediaSampleRate = (float)_frequency[GetVersionBits(), GetFrequencyBits()];


            long fileLength = _drmManager.GetLength();
            // The whole tag, header included, is read from offset 0; its size is capped at the
            // file length so the read cannot pass the end of the file.
            if (tagSize > fileLength)
            {
                tagSize = fileLength;
            }
            if (tagSize <= 0)
            {
                return false;
            }

            byte[] tagStream = ReadByteFromDRMFile((int)tagSize, 0, (int)SeekPosition.begin);
            object callbackdata = tagStream;
            _mp3Lib.Parse_ID3Tag(callbackdata, tagStream.Length);
            // An empty parsed title is replaced by the path text starting at the last backslash,
            // backslash included.
            if (_mp3Lib.Title.Length == 0)
            {
                _mp3Lib.Title = _mp3Lib.FilePath.Substring(_mp3Lib.FilePath.LastIndexOf('\\'));
            }

            return true;
        }

        /// <summary>
        /// The getters below decode the fixed header layout: sync at bits 31 to 21, version 20 to
        /// 19, layer 18 to 17, bitrate 15 to 12, frequency 11 to 10, padding 9, emphasis 1 to 0.
        /// </summary>
        private int GetFrameSyncBits()
        {
            return (int)((_headerBits >> 21) & 0x7FF);
        }

        private int GetVersionBits()
        {
            return (int)((_headerBits >> 19) & 0x3);
        }

        private int GetLayerBits()
        {
            return (int)((_headerBits >> 17) & 0x3);
        }

        private int GetBitrateBits()
        {
            return (int)((_headerBits >> 12) & 0xF);
        }

        private int GetFrequencyBits()
        {
            return (int)((_headerBits >> 10) & 0x3);
        }

        private int GetPaddingBits()
        {
            return (int)((_headerBits >> 9) & 0x1);
        }

        private int GetEmphasisBits()
        {
            return (int)(_headerBits & 0x3);
        }

    }
}
