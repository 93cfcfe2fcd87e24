/*
 * Reads and writes the file-level header attributes of Windows Media files through WMVCore.dll.
 * The file operations share one pattern: Open sets wmHeader3 from either a metadata editor or a
 * sync reader, and then RetrieveAllAttribute copies header values into instance fields or
 * SetAttribute writes fields back. Every such operation ends with Close, or with FlushAndClose
 * when it writes. Pictures are kept in artworkList between reading and writing. GetLicenseState
 * reads DRM properties through the editor's DRM interface, and WMDRMInfo only creates a reader and
 * implements its callbacks with empty bodies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using CalleVex.Common.Data;
using CalleVex.Media.DRM;
using CalleVex.Common.Util;
using System.Runtime.InteropServices.ComTypes;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Holds the metadata of the most recently opened file in instance fields. Only the constructor
    /// and UpdateAlbumArt call Initialize, so on a reused instance a field that the next file lacks
    /// keeps its earlier value.
    /// </summary>
    public class WMAFileInfo
    {
        #region Wmsdk.h
        /// <summary>
        /// Share mode passed to OpenEx in WM_READ_DRM mode, so other readers can still open the
        /// file.
        /// </summary>
        private const UInt32 FILE_SHARE_READ = 0x00000001;
        /// <summary>
        /// Access mode passed with FILE_SHARE_READ to OpenEx; the DRM path only reads.
        /// </summary>
        private const UInt32 GENERIC_READ = 0x80000000;

        /// <summary>
        /// Creates the metadata editor that Open uses for every mode; its result is an HRESULT
        /// returned as an unsigned 32-bit value.
        /// </summary>
        [DllImport("WMVCore.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall), PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern UInt32 WMCreateEditor([MarshalAs(UnmanagedType.Interface)] out IWMMetadataEditor ppMetadataEditor);

        /// <summary>
        /// Creates the synchronous reader that OpenReader uses when the editor cannot open a file
        /// for reading; no certificate is passed.
        /// </summary>
        [DllImport("WMVCore.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall), PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern UInt32 WMCreateSyncReader([In] IntPtr pUnkCert, [In] WMT_RIGHTS dwRights, [MarshalAs(UnmanagedType.Interface)] out IWMSyncReader ppSyncReader);

        #endregion

        #region Gracenote Metadata

        /// <summary>
        /// Fixed byte length of the ZSMD binary value that SetAttribute builds.
        /// </summary>
        private const int WMA_MOOD_LENGTH = 68;

        #endregion

        #region Fields

        private string album;
        /// <summary>
        /// One entry per picture type, filled by RetrieveAllAttribute, replaced by SetArtworkImage
        /// and written out as a whole by SetAllArtworksToWMHeader.
        /// </summary>
        private IList<WMA_ARTWORK> artworkList;
        private string artist;
        private string albumArtist;
        private int bitrate;
        private string comment;
        private string composer;
        private string genre;
        private string gracenoteTagID;
        private bool hasAudio;
        private bool hasVideo;
        private bool isProtected;
        private bool isVBR;
        private string lyrics;
        /// <summary>
        /// Taken from byte 3 of the ZSMD attribute; SetFileInfo writes ZSMD only when this is above
        /// zero.
        /// </summary>
        private int moodType;
        /// <summary>
        /// Whole seconds derived from the Duration attribute.
        /// </summary>
        private long playLength;
        /// <summary>
        /// Parsed as a float from the string attribute WM/MediaOriginalChannel.
        /// </summary>
        private float sampleRate;
        private string title;
        private int totalTrack;
        private int trackNo;
        /// <summary>
        /// Set only in WM_READ_DRM mode, from the same object as wmEditor.
        /// </summary>
        private IWMDRMEditor wmDRMEditor;
        private IWMMetadataEditor wmEditor;
        private IWMMetadataEditor2 wmEditor2;
        /// <summary>
        /// Header interface used for every attribute read and write; it comes from wmEditor or from
        /// wmSyncReader, depending on which one opened the file.
        /// </summary>
        private IWMHeaderInfo3 wmHeader3;
        private IWMSyncReader wmSyncReader;
        private int year;

        #endregion

        public WMAFileInfo()
        {
            Initialize();            
        }

        /// <summary>
        /// Opens the file read-only, loads its attributes and closes it. A file with HasVideo true
        /// is reported as video even when HasAudio is also true.
        /// </summary>
        public EMediaType GetFileType(string filePath)
        {
            // Close runs even when Open fails, because the editor may already have been created.
            if (!Open(filePath, WM_OPEN_MODE.WM_READ))
            {
                Close();
                return EMediaType.MT_UNKNOWN;
            }

            RetrieveAllAttribute();
            Close();

            if (this.hasVideo == true)
                return EMediaType.MT_VIDEO;

            if (this.hasAudio == true)
                return EMediaType.MT_AUDIO;

            return EMediaType.MT_UNKNOWN;
        }

        #region Get Audio Information

        /// <summary>
        /// Opens the file, copies every parsed attribute into musicInfo and closes it; returns
        /// false for an empty path or when neither the editor nor the sync reader can open it.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            // The caller has set the type found from the file name; it stays for an audio file.
            int fileMediaType = musicInfo.MediaType;
            if (musicInfo.FilePath.Length == 0)
                return false;

            if (!Open(musicInfo.FilePath, WM_OPEN_MODE.WM_READ))
            {
                Close();
                return false;
            }

            RetrieveAllAttribute();
            // Example: with HasAudio true, Is_Protected true and MT_AUDIO_ASF passed in, the
            // result is MT_AUDIO_ASF_PROTECTED; the same flags with another incoming type keep
            // that type.
            if (this.hasVideo == true)
            {
                musicInfo.MediaType = (int)EMediaType.MT_VIDEO;
            }
            else if (this.hasAudio == true)
            {
                // Protected ASF gets its own type, which the caller turns away.
                musicInfo.MediaType = (this.isProtected && fileMediaType == (int)EMediaType.MT_AUDIO_ASF) ? (int)EMediaType.MT_AUDIO_ASF_PROTECTED : fileMediaType;
            }
            else
            {
                musicInfo.MediaType = (int)EMediaType.MT_UNKNOWN;
            }

            // Set Music information
            musicInfo.Title = this.title;
            musicInfo.Album = this.album;
            musicInfo.Artist = this.artist;
            musicInfo.AlbumArtist = this.albumArtist;
            musicInfo.Genre = this.genre;
            musicInfo.Composer = this.composer;
            musicInfo.Comment = this.comment;
            musicInfo.Lyrics = this.lyrics;
            // The picture lookups read artworkList, which RetrieveAllAttribute has just refilled;
            // a type with no picture yields null.
            musicInfo.AlbumArtBuffer = GetArtworkImage(ID3_PictureType.ID3PT_ALBUMART);
            musicInfo.AlbumArtistArtBuffer = GetArtworkImage(ID3_PictureType.ID3PT_ALBUMARTIST);
            musicInfo.ArtistArtBuffer = GetArtworkImage(ID3_PictureType.ID3PT_SONGARTIST);
            musicInfo.TrackNo = this.trackNo;
            musicInfo.TotalTrack = this.totalTrack;
            musicInfo.Year = this.year;
            musicInfo.SampleRate = this.sampleRate;
            musicInfo.Bitrate = this.bitrate;
            musicInfo.PlayLength = this.playLength;
            musicInfo.IsVBR = this.isVBR;
            musicInfo.MoodType = this.moodType;
            // MediaProperty is assigned only for protected files; otherwise it keeps whatever the
            // caller passed in.
            if (isProtected == true)
                musicInfo.MediaProperty = (int)EMediaProperty.MP_DRM_PROTECTED;

            Close();
            return true;
        }

        /// <summary>
        /// Copies musicInfo into the fields first, because each SetAttribute call builds its value
        /// from the field that matches the attribute name. Sample rate, bitrate and duration are
        /// not written. The result is the outcome of the final flush.
        /// </summary>
        public bool SetFileInfo(MusicInfo musicInfo, bool updateLyrics, bool updateAlbumArt)
        {
            if (musicInfo.FilePath.Length == 0)
                return false;

            if (Open(musicInfo.FilePath, WM_OPEN_MODE.WM_WRITE) == false)
            {
                Close();
                return false;
            }

            // Music information
            this.title = musicInfo.Title;
            this.album = musicInfo.Album;
            this.artist = musicInfo.Artist;
            this.albumArtist = musicInfo.AlbumArtist;
            this.genre = musicInfo.Genre;
            this.composer = musicInfo.Composer;
            this.comment = musicInfo.Comment;
            this.lyrics = musicInfo.Lyrics;

            // Track number and total are stored together in one WM/TrackNumber string by
            // SetAttribute.
            this.trackNo = musicInfo.TrackNo;
            this.totalTrack = musicInfo.TotalTrack;
            this.year = musicInfo.Year;

            this.moodType = musicInfo.MoodType;
            this.gracenoteTagID = musicInfo.GracenoteTagID;

            // Each SetAttribute call deletes any existing file-level attribute with that name and
            // then adds the new value. An empty field therefore still replaces an existing value,
            // with an empty string.
            SetAttribute("Title", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/AlbumTitle", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("Author", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/AlbumArtist", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/Genre", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/Composer", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("Description", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/TrackNumber", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            SetAttribute("WM/Year", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            // SetAllArtworksToWMHeader deletes every WM/Picture in the header and writes back only
            // artworkList, which this method does not reload from the file, so the list at this
            // point decides which pictures remain. A null buffer leaves an entry that the writer
            // skips, which removes that picture type.
            if (updateAlbumArt == true)
            {
                SetArtworkImage(musicInfo.AlbumArtBuffer, ID3_PictureType.ID3PT_ALBUMART);
                SetArtworkImage(musicInfo.AlbumArtistArtBuffer, ID3_PictureType.ID3PT_ALBUMARTIST);
                SetArtworkImage(musicInfo.ArtistArtBuffer, ID3_PictureType.ID3PT_SONGARTIST);
                SetAllArtworksToWMHeader();
            }
            // When lyrics are not updated, the existing WM/Lyrics attribute is left untouched even
            // though the lyrics field was overwritten above.
            if (updateLyrics == true)
            {
                SetAttribute("WM/Lyrics", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            }
            // An empty or null identifier leaves any stored identifier attribute as it is.
            if ((this.gracenoteTagID != null) && (this.gracenoteTagID.Length > 0))
            {
                SetAttribute("GN/UniqueFileIdentifier", WMT_ATTR_DATATYPE.WMT_TYPE_STRING);
            }

            // A mood of zero leaves an existing ZSMD attribute in place.
            if (this.moodType > 0)
                SetAttribute("ZSMD", WMT_ATTR_DATATYPE.WMT_TYPE_BINARY);

            return FlushAndClose();
        }

        /// <summary>
        /// Replaces one picture type and keeps the others. Initialize clears the fields, and
        /// RetrieveAllAttribute reloads the file's existing pictures into artworkList before the
        /// single type is swapped and the whole list is rewritten.
        /// </summary>
        public bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            this.Initialize();

            if (Open(filePath, WM_OPEN_MODE.WM_WRITE) == false)
            {
                Close();
                return false;
            }

            RetrieveAllAttribute();
            SetArtworkImage(imgBuffer, pictureType);
            SetAllArtworksToWMHeader();

            return FlushAndClose();
        }

        /// <summary>
        /// Writes the edited header to the file and closes it; false when the write fails.
        /// </summary>
        private bool FlushAndClose()
        {
            // Flush commits the edited header to disk; Close runs on both the success path and the
            // failure path.
            try
            {
                wmEditor.Flush();
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
                Close();
                return false;
            }

            Close();
            return true;
        }

        #endregion

        #region Get DRM Information

        /// <summary>
        /// Returns false only when the property query itself fails, with stateString holding that
        /// exception's message. A COM exception still returns true with an empty string, and any
        /// other exception returns true with the shared "unknown" resource text.
        /// </summary>
        public bool TryGetLicenseState(string filePath, string propertyName, out string stateString)
        {
            stateString = string.Empty;

            try
            {
                string str = this.GetLicenseState(filePath, propertyName);
                stateString = str;
                return true;
            }
            catch (COMException cex)
            {
                OBRARENLogger.Log(cex.ToString());
                // Close releases any file handle that GetLicenseState left open when the exception
                // interrupted it.
                Close();
                return true;
            }
            catch (DRMPropertyNotFoundException dpnfe)
            {
                stateString = dpnfe.Message;
                return false;
            }
            catch (Exception exc)
            {
                OBRARENLogger.Log(exc.ToString());
                Close();
                stateString = CalleVex.Common.Resources.Res.CMN_Unknown;
                return true;
            }
        }

        /// <summary>
        /// Opens the file in DRM mode and queries the property twice: first with a null buffer to
        /// learn its byte length, then into a buffer of that size. The result is converted to text
        /// by its declared data type.
        /// </summary>
        public string GetLicenseState(string filePath, string propertyName)
        {
            string licenseState = string.Empty;
            if (Open(filePath, WM_OPEN_MODE.WM_READ_DRM) == false)
            {
                Close();
                return string.Empty;
            }
            // An open that yields no DRM interface gives an empty result rather than an exception.
            if (wmDRMEditor == null)
            {
                Close();
                return string.Empty;
            }

            // Query the license state data.
            WMT_ATTR_DATATYPE type;
            ushort valueLength = 0;
            // Any nonzero result from the length query closes the file and throws
            // DRMPropertyNotFoundException, which TryGetLicenseState turns into a false result.
            UInt32 err = wmDRMEditor.GetDRMProperty(propertyName, out type, null, out valueLength);
            if (err == 0)
            {
                // A property that exists with zero length, or a failed second read, yields an
                // empty string.
                if (valueLength > 0)
                {
                    byte[] byteArray = new byte[valueLength];
                    err = wmDRMEditor.GetDRMProperty(propertyName, out type, byteArray, out valueLength);
                    if (err == 0)
                    {
                        // Check the license requirements.
                        licenseState = string.Empty;
                        switch (type)
                        {
                            case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
                                // A generic string value. This is formed from raw wide character data. 
                                licenseState = Encoding.Unicode.GetString(byteArray).TrimEnd('\0');
                                break;
                            case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL:
                                // A generic boolean value. This is usually stored as a 32-bit word.
                                bool isEnable = BitConverter.ToBoolean(byteArray, 0);
                                licenseState = isEnable.ToString();
                                break;
                            case WMT_ATTR_DATATYPE.WMT_TYPE_WORD:
                                // A generic 16-bit quantity.
                                Int16 wordValue = BitConverter.ToInt16(byteArray, 0);
                                licenseState = wordValue.ToString();
                                break;
                            case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
                                // A generic 32-bit quantity.
                                Int32 intValue = BitConverter.ToInt32(byteArray, 0);
                                licenseState = intValue.ToString();
                                break;
                            case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD:
                                // A generic 64-bit quantity.
                                Int64 longValue = BitConverter.ToInt64(byteArray, 0);
                                licenseState = longValue.ToString();
                                break;
                            case WMT_ATTR_DATATYPE.WMT_TYPE_BINARY:
                                // A stream of bytes. This type is typically used to indicate vendor-specific attributes. 
                                licenseState = byteArray.GetLicenseString();
                                break;
                            default:
                                licenseState = DRM_LICENSE_STATE_DATA_Extension.UnknownLicense();
                                break;
                        }
                        Close();
                        return licenseState;
                    }
                }
                Close();
                return string.Empty;
            }
            Close();
            throw new DRMPropertyNotFoundException(propertyName);
        }

        #endregion

        #region Native methods

        /// <summary>
        /// Resets all metadata to empty strings, zeros and false, and creates a new artwork list.
        /// The COM interface fields are left as they are.
        /// </summary>
        private void Initialize()
        {
            this.title = string.Empty;
            this.album = string.Empty;
            this.artist = string.Empty;
            this.albumArtist = string.Empty;
            this.genre = string.Empty;
            this.composer = string.Empty;
            this.comment = string.Empty;
            this.lyrics = string.Empty;
            this.trackNo = this.totalTrack = 0;
            this.year = 0;
            this.sampleRate = 0;
            this.bitrate = 0;
            this.playLength = 0;
            this.isVBR = this.isProtected = false;
            hasAudio = hasVideo = false;
            this.moodType = 0;
            this.gracenoteTagID = string.Empty;
            this.artworkList = new List<WMA_ARTWORK>();
        }

        /// <summary>
        /// WM_READ_DRM opens through OpenEx with read access and read sharing. The other modes use
        /// the editor's Open; when that fails or throws, WM_READ falls back to the sync reader and
        /// WM_WRITE returns false. On success wmHeader3 is taken from the editor.
        /// </summary>
        private bool Open(string filePath, WM_OPEN_MODE mode)
        {
            // Create a Windows Media metadata editor.
            if (WMCreateEditor(out this.wmEditor) < 0)
            {
                if (mode == WM_OPEN_MODE.WM_READ)
                {
                    return OpenReader(filePath);
                }
                else if (mode == WM_OPEN_MODE.WM_WRITE || mode == WM_OPEN_MODE.WM_READ_DRM)
                {
                    return false;
                }
            }

            // Open the file.
            // Support encryption file in opening this with default access mode
            if (mode == WM_OPEN_MODE.WM_READ_DRM)
            {
                // Both casts query the same COM object for another interface; an object that lacks
                // one makes the cast throw InvalidCastException.
                this.wmEditor2 = (IWMMetadataEditor2)this.wmEditor;
                this.wmDRMEditor = (IWMDRMEditor)this.wmEditor;
                if (wmEditor2.OpenEx(filePath, WMAFileInfo.GENERIC_READ, WMAFileInfo.FILE_SHARE_READ) < 0)
                    return false;
            }
            else
            {
                // Exception from WM_STREAM_TYPE set in SimpleWAV file.
                try
                {
                    UInt32 err = this.wmEditor.Open(filePath);
                    // The unchecked cast maps HRESULTs with the high bit set to negative values,
                    // so an error code such as 0x80070002 tests as failure.
                    if (unchecked((int)err) < 0)
                    {
                        if (mode == WM_OPEN_MODE.WM_READ)
                        {
                            return OpenReader(filePath);
                        }
                        else if (mode == WM_OPEN_MODE.WM_WRITE)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());

                    if (mode == WM_OPEN_MODE.WM_READ)
                    {
                        return OpenReader(filePath);
                    }
                    else if (mode == WM_OPEN_MODE.WM_WRITE)
                    {
                        return false;
                    }
                }
            }

            // From here on the editor's header interface serves both reading and writing.
            this.wmHeader3 = (IWMHeaderInfo3)this.wmEditor;
            return true;
        }

        /// <summary>
        /// Opens the file with a synchronous reader created without DRM rights. The reader's header
        /// interface then replaces the editor's for reading; writing is not possible through this
        /// path.
        /// </summary>
        private bool OpenReader(string filePath)
        {
            if (WMCreateSyncReader(IntPtr.Zero, WMT_RIGHTS.WMT_RIGHT_NO_DRM, out this.wmSyncReader) < 0)
            {
                return false;
            }

            try
            {
                UInt32 err = this.wmSyncReader.Open(filePath);
                if (unchecked((int)err) < 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
            this.wmHeader3 = (IWMHeaderInfo3)this.wmSyncReader;
            return true;
        }

        /// <summary>
        /// Closes whichever of the reader and the editor exist and writes any exception to the
        /// console. The references stay set, so a later Close calls Close on them again.
        /// </summary>
        private void Close()
        {
            if (this.wmSyncReader != null)
            {
                try
                {
                    this.wmSyncReader.Close();
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }
            }

            if (this.wmEditor != null)
            {
                try
                {
                    this.wmEditor.Close();
                }
                catch (Exception ex)
                {
                    Console.Write(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Walks every file-level attribute (stream 0). For each index it makes two calls, the
        /// first for sizes and the second for the name and value, then dispatches on the data type
        /// and the name into fields or artworkList. The list is cleared first so pictures from an
        /// earlier file do not remain.
        /// </summary>
        private void RetrieveAllAttribute()
        {
            ushort count = 0;
            artworkList.Clear();

            // Retrieve metadata of audio file
            wmHeader3.GetAttributeCountEx(0, out count);
            for (ushort i = 0; i < count; i++)
            {
                #region Retrieve Attribute
                WMT_ATTR_DATATYPE type;
                ushort idx = 0;
                string name = null;
                byte[] value = null;
                ushort nameSize = 0;
                uint valueLength = 0;

                // With null name and value buffers this call only reports nameSize, which includes
                // the terminator, and valueLength in bytes.
                wmHeader3.GetAttributeByIndexEx(0, i, null, ref nameSize, out type, out idx, null, ref valueLength);
                // The string has room for the name without its terminator and receives the name in
                // the second call; the switches below compare it against known attribute names.
                name = new String('\0', nameSize - 1);

                byte[] valueBuffer = new byte[valueLength];

                IntPtr valueBase;
                // Pinning keeps the buffer at one address while the header writes into it.
                // valueBase records that address, because WM/Picture values hold absolute
                // addresses that GetPictureOffset turns back into offsets.
                GCHandle valueHandle = GCHandle.Alloc(valueBuffer, GCHandleType.Pinned);
                try
                {
                    valueBase = valueHandle.AddrOfPinnedObject();
                    wmHeader3.GetAttributeByIndexEx(0, i, name, ref nameSize, out type, out idx, valueBuffer, ref valueLength);
                }
                finally
                {
                    valueHandle.Free();
                }
                value = valueBuffer;
                #endregion

                #region Convert Attribute by Type
                switch (type)
                {
                    case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
                        string convert = string.Empty;
                        // Either byte-order-mark pair selects the first branch, which needs at
                        // least 4 bytes; otherwise at least 2 bytes are needed. Both loops read
                        // 2-byte chars and stop before the last 2 bytes, which drops the
                        // terminator; for example 41 00 42 00 00 00 gives "AB".
                        if (Convert.ToInt16(value[0]) == 0xFE && Convert.ToInt16(value[1]) == 0xFF ||
                            Convert.ToInt16(value[0]) == 0xFF && Convert.ToInt16(value[1]) == 0xFE)
                        {
                            if (valueLength >= 4)
                            {
                                for (int j = 0; j < value.Length - 2; j += 2)
                                {
                                    convert += System.Convert.ToString(BitConverter.ToChar(value, j));
                                }
                            }
                        }
                        else
                        {
                            if (valueLength >= 2)
                            {
                                for (int j = 0; j < value.Length - 2; j += 2)
                                {
                                    convert += System.Convert.ToString(BitConverter.ToChar(value, j));
                                }
                            }
                        }

                        // Empty strings are skipped, so the matching field keeps its earlier
                        // value.
                        if (convert.Length == 0)
                            continue;

                        #region Argument assignment
                        switch (name)
                        {
                            case "Title":
                                this.title = convert;
                                break;
                            case "WM/AlbumTitle":
                                this.album = convert;
                                break;
                            case "Author":
                                this.artist = convert;
                                break;
                            case "WM/AlbumArtist":
                                this.albumArtist = convert;
                                break;
                            case "WM/Genre":
                                this.genre = convert;
                                break;
                            case "WM/Composer":
                                this.composer = convert;
                                break;
                            case "Description":
                                this.comment = convert;
                                break;
                            case "WM/Lyrics":
                                this.lyrics = convert;
                                break;
                            case "WM/TrackNumber":
                                // "3/12" gives trackNo 3 and totalTrack 12, and "7" gives trackNo
                                // 7. "/12" has its slash at 0, goes to the else branch, fails to
                                // parse and sets trackNo to 0.
                                int slashPos = convert.LastIndexOf('/');
                                if (slashPos > 0)
                                {
                                    int.TryParse(convert.Substring(0, slashPos), out this.trackNo);
                                    int.TryParse(convert.Substring(slashPos + 1), out this.totalTrack);
                                }
                                else
                                {
                                    int.TryParse(convert, out this.trackNo);
                                }
                                break;
                            case "WM/Year":
                                try
                                {
                                    int yearRetVal;
                                    // When the whole string is not a number, only its leading
                                    // digits are parsed. "123x" gives 123, while a string that
                                    // starts with a non-digit yields an empty substring, so
                                    // TryParse fails and year becomes 0.
                                    bool bSuccessful = Int32.TryParse(convert, out yearRetVal);
                                    if (bSuccessful)
                                    {
                                        year = yearRetVal;
                                    }
                                    else
                                    {
                                        int tmp = 0;
                                        for (tmp = 0; tmp < convert.Length; tmp++)
                                        {
                                            if (!Char.IsDigit(convert, tmp)) break;
                                        }
                                        string subYearStr = convert.Substring(0, tmp);
                                        int.TryParse(subYearStr, out year);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.Write(ex.ToString());
                                }
                                break;
                            case "WM/MediaOriginalChannel":
                                float.TryParse(convert, out sampleRate);
                                break;
                        }
                        #endregion

                        break;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL:
                        bool boolValue;
                        // Only the first byte is examined; any nonzero value is true.
                        if (BitConverter.ToBoolean(value, 0))
                        {
                            boolValue = true;
                        }
                        else
                        {
                            boolValue = false;
                        }

                        switch (name)
                        {
                            case "IsVBR":
                                isVBR = boolValue;
                                break;
                            case "Is_Protected":
                                isProtected = boolValue;
                                break;
                            case "HasAudio":
                                hasAudio = boolValue;
                                break;
                            case "HasVideo":
                                hasVideo = boolValue;
                                break;
                        }
                        break;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
                        // Reads the first 4 bytes little-endian; only OptimalBitrate is used.
                        uint intValue = BitConverter.ToUInt32(value, 0);
                        switch (name)
                        {
                            case "OptimalBitrate":
                                bitrate = (int)intValue;
                                break;
                        }
                        break;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD:
                        // The WMT_TYPE_QWORD data type is an 8-byte (64-bit) quantity. 
                        // The data uses little-endian format, that is, the most significant byte is at the highest address.
                        ulong longValue = BitConverter.ToUInt64(value, 0);
                        switch (name)
                        {
                            case "Duration":
                                // Duration is counted in 100-nanosecond units, and dividing by
                                // 10,000,000 truncates to whole seconds; for example 2,405,000,000
                                // becomes 240.
                                playLength = (long)(longValue / 1000 / 1000 / 10);
                                break;
                        }
                        break;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_BINARY:
                        // The WMT_TYPE_BINARY data type is a stream of bytes. The WMT_TYPE_BINARY data type indicates vendor-specific attributes. 
                        // Applications cannot write data of this type.
                        switch (name)
                        {
                            case "WM/Picture":
                                {
                                    // The value is read as a 4-byte MIME pointer, a 1-byte picture
                                    // type, a 4-byte description pointer, a 4-byte image size and
                                    // a 4-byte image pointer, so anything shorter than 4*3+1+4 =
                                    // 17 bytes is skipped.
                                    if (value.Length < sizeof(int) * 3 + sizeof(byte) + sizeof(uint))
                                        break;

                                    MemoryStream memStream = new MemoryStream(value);
                                    BinaryReader binRead = new BinaryReader(memStream);
                                    WMA_ARTWORK wmaArtwork = new WMA_ARTWORK();

                                    // The MIME string is read from the offset that its stored
                                    // address gives inside value; null when the address falls
                                    // outside.
                                    wmaArtwork.mimeType = ReadPictureString(value, valueBase, binRead.ReadInt32());

                                    // Picture type
                                    byte picId = binRead.ReadByte();
                                    wmaArtwork.pictureType = (ID3_PictureType)picId;

                                    // Description
                                    ReadPictureString(value, valueBase, binRead.ReadInt32());

                                    // Image data size
                                    uint imageSize = binRead.ReadUInt32();
                                    // Image data
                                    int imageOffset = GetPictureOffset(value, valueBase, binRead.ReadInt32());

                                    binRead.Close();
                                    memStream.Close();

                                    // The image must lie fully inside value. With a length of
                                    // 1000, offset 100 and size 950, the 950 bytes exceed the 900
                                    // available, so the picture is skipped.
                                    if (imageSize > 0 && (imageOffset < 0 || imageSize > value.Length - imageOffset))
                                        break;

                                    // A zero image size still adds an entry, with an empty buffer.
                                    wmaArtwork.imgBuffer = new byte[imageSize];
                                    if (imageSize > 0)
                                        Buffer.BlockCopy(value, imageOffset, wmaArtwork.imgBuffer, 0, (int)imageSize);

                                    artworkList.Add(wmaArtwork);
                                }
                                break;
                            case "ZSMD":
                                // Byte 3 matches where SetAttribute stores the mood in the ZSMD
                                // layout it writes.
                                moodType = value[3];
                                break;
                        }
                        break;
                    case WMT_ATTR_DATATYPE.WMT_TYPE_BYTE:
                    case WMT_ATTR_DATATYPE.WMT_TYPE_GUID:
                    case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD_2:
                    default:
                        // WMT_TYPE_BYTE, WMT_TYPE_GUID, WMT_TYPE_DWORD_2 not supported yet.
                        break;
                }
                #endregion
            }
        }

        /// <summary>
        /// Turns an absolute address stored in a picture value into an index in buffer; for example
        /// a base of 0x1000 and a pointer of 0x1011 give 17. A zero pointer or an address before or
        /// past the buffer gives -1.
        /// </summary>
        private static int GetPictureOffset(byte[] buffer, IntPtr baseAddress, int pointer)
        {
            long offset = new IntPtr(pointer).ToInt64() - baseAddress.ToInt64();
            if (pointer == 0 || offset < 0 || offset >= buffer.Length)
                return -1;
            return (int)offset;
        }

        /// <summary>
        /// Scans 2-byte units from the offset until a 00 00 pair or the end of the buffer, then
        /// decodes those bytes as UTF-16LE; returns null for an invalid address. Bytes 50 00 4E 00
        /// 00 00 at the offset give "PN".
        /// </summary>
        private static string ReadPictureString(byte[] buffer, IntPtr baseAddress, int pointer)
        {
            int offset = GetPictureOffset(buffer, baseAddress, pointer);
            if (offset < 0)
                return null;
            int end = offset;
            while (end + 1 < buffer.Length && (buffer[end] != 0 || buffer[end + 1] != 0))
                end += 2;
            return Encoding.Unicode.GetString(buffer, offset, end - offset);
        }

        /// <summary>
        /// Returns the buffer of the first entry with this type, or null when there is none or the
        /// entry's buffer is null.
        /// </summary>
        public byte[] GetArtworkImage(ID3_PictureType pictureType)
        {
            foreach (WMA_ARTWORK artwork in artworkList)
            {
                if (artwork.pictureType == pictureType)
                {
                    return artwork.imgBuffer;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes at most one matching entry. The break must follow RemoveAt, because continuing a
        /// foreach over a modified List throws InvalidOperationException.
        /// </summary>
        public void RemoveArtworkImage(ID3_PictureType pictureType)
        {
            foreach (WMA_ARTWORK artwork in artworkList)
            {
                if (artwork.pictureType == pictureType)
                {
                    artworkList.RemoveAt(artworkList.IndexOf(artwork));
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps one entry per type by removing the old one before adding. A null buffer is stored
        /// too, and SetAllArtworksToWMHeader skips it, so the type ends up without a picture.
        /// </summary>
        public void SetArtworkImage(byte[] imgBuffer, ID3_PictureType pictureType)
        {
            RemoveArtworkImage(pictureType);
            WMA_ARTWORK wmaArtwork = new WMA_ARTWORK();
            wmaArtwork.imgBuffer = imgBuffer;
            wmaArtwork.pictureType = pictureType;
            artworkList.Add(wmaArtwork);
        }

        /// <summary>
        /// Deletes every file-level attribute called attributeName and then adds a single new one,
        /// whose value is built from the field that matches the name. Names without a case in the
        /// switch produce an empty string, written as a two-byte terminator only. All header errors
        /// are written to the console and do not stop the caller.
        /// </summary>
        private void SetAttribute(string attributeName, WMT_ATTR_DATATYPE attributeType)
        {
            if (string.IsNullOrEmpty(attributeName))
                return;

            ushort streamNumber = 0; //0: 파일레벨 속성
            ushort attributeIndexcount = 0;

            //현재 Attribute의 개수를 구함.
            wmHeader3.GetAttributeIndices(0, attributeName, ref streamNumber, null, ref attributeIndexcount);
            if (attributeIndexcount > 0)
            {
                // The indices are queried again on each pass because deleting an attribute shifts
                // the indices after it, so each pass works on index 0 of the fresh list; the loop
                // runs once per attribute counted at the start.
                for (int i = 0; i < attributeIndexcount; i++)
                {
                    #region GetAttribute
                    ushort attributeIndices_tmp = 0;
                    wmHeader3.GetAttributeIndices(0, attributeName, ref streamNumber, null, ref attributeIndices_tmp); //현재 Attribute의 Index 갯수 구함.
                    ushort[] attributeIndices = new ushort[attributeIndices_tmp];
                    wmHeader3.GetAttributeIndices(0, attributeName, ref streamNumber, attributeIndices, ref attributeIndices_tmp); //현재 Attribute의 Index 갯수로 Array 선언후 Index 값 얻어냄.

                    String name = null;
                    WMT_ATTR_DATATYPE type;
                    ushort nameSize = 0;
                    uint valueLength = 0;
                    // Reads the name at that index to confirm it before deleting; only the sizes
                    // and the name are needed, not the value.
                    wmHeader3.GetAttributeByIndexEx(0, attributeIndices[0], null, ref nameSize, out type, out streamNumber, null, ref valueLength);
                    name = new String('\0', nameSize - 1);
                    wmHeader3.GetAttributeByIndexEx(0, attributeIndices[0], name, ref nameSize, out type, out streamNumber, null, ref valueLength);
                    #endregion

                    // 기존에 설정된 Attribute가 파라메터로 넘어온 이름과 동일한지를 체크함.
                    if (attributeName.Equals(name))
                    {
                        try
                        {
                            wmHeader3.DeleteAttribute(0, attributeIndices[0]);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                }
            }

            byte[] valueToSet = null;
            uint valueLengthToSet = 0;

            switch (attributeType)
            {
                case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
                    string valueString = string.Empty;
                    switch (attributeName)
                    {
                        case "Title":
                            valueString = this.title;
                            break;
                        case "WM/AlbumTitle":
                            valueString = this.album;
                            break;
                        case "Author":
                            valueString = this.artist;
                            break;
                        case "WM/AlbumArtist":
                            valueString = this.albumArtist;
                            break;
                        case "WM/Genre":
                            valueString = this.genre;
                            break;
                        case "WM/Composer":
                            valueString = this.composer;
                            break;
                        case "Description":
                            valueString = this.comment;
                            break;
                        case "WM/Lyrics":
                            valueString = this.lyrics;
                            break;
                        case "WM/Year":
                            // A year of 0 is written as the string "0".
                            valueString = this.year.ToString();
                            break;
                        case "WM/TrackNumber":
                            // trackNo 3 with totalTrack 12 writes "3/12"; with totalTrack 0 it
                            // writes "3", which RetrieveAllAttribute reads back the same way.
                            if (this.totalTrack > 0)
                                valueString = this.trackNo + "/" + this.totalTrack;
                            else
                                valueString = this.trackNo.ToString();
                            break;
                    }
                    // UTF-16 needs 2 bytes per char plus a 2-byte terminator; "Hi" takes (2+1)*2 =
                    // 6 bytes. Block-copying the char array gives little-endian UTF-16 on
                    // little-endian hosts.
                    valueLengthToSet = (uint)(valueString.Length + 1) * 2;
                    valueToSet = new byte[valueLengthToSet];
                    Buffer.BlockCopy(valueString.ToCharArray(), 0, valueToSet, 0, valueString.Length * 2);
                    valueToSet[valueLengthToSet - 2] = 0x00;
                    valueToSet[valueLengthToSet - 1] = 0x00;
                    break;
                case WMT_ATTR_DATATYPE.WMT_TYPE_BINARY:
                    switch (attributeName)
                    {
                        case "WM/Picture":
                            // Pictures have their own structure and are written only by
                            // SetAllArtworksToWMHeader.
                            return;
                        case "ZSMD":
                            {
                                // Layout of the 68 bytes: bytes 0-2 hold the ASCII "1.0", byte 3
                                // the mood, and from byte 4 a fixed UTF-16 label; the remaining
                                // bytes stay zero.
                                valueLengthToSet = System.Convert.ToUInt32(WMA_MOOD_LENGTH);
                                valueToSet = new byte[WMA_MOOD_LENGTH];

                                #region Set configuration data
                                ASCIIEncoding ascii = new ASCIIEncoding();

                                System.Byte[] xmlVersion = ascii.GetBytes("1.0");
                                xmlVersion.CopyTo(valueToSet, 0);

                                // A moodType above 255 makes Convert.ToByte throw
                                // OverflowException, which is not caught here and leaves
                                // SetFileInfo before the flush.
                                valueToSet[3] = System.Convert.ToByte(moodType);

                                System.String specifyStr = "신나는 곡";
                                Char[] tmpc = specifyStr.ToCharArray();
                                System.Text.UnicodeEncoding uniCode = new System.Text.UnicodeEncoding();

                                int subStringLength = uniCode.GetByteCount(tmpc, 0, tmpc.Length);
                                System.Byte[] subStringValue = new System.Byte[subStringLength];

                                uniCode.GetBytes(tmpc, 0, tmpc.Length, subStringValue, 0);
                                subStringValue.CopyTo(valueToSet, 4);
                                #endregion
                            }
                            break;
                    }
                    break;
            }

            try
            {
                // File-level attributes use stream 0. An exception here is only written to the
                // console, so SetFileInfo goes on with the next attribute.
                wmHeader3.AddAttribute(0, attributeName, out streamNumber, attributeType, streamNumber, valueToSet, valueLengthToSet);
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes every WM/Picture attribute in the header, then adds one attribute per
        /// artworkList entry that has a buffer AlbumArt accepts. The list, not the file, therefore
        /// decides which pictures remain.
        /// </summary>
        private void SetAllArtworksToWMHeader()
        {
            ushort streamNumber = 0; //0: 파일레벨 속성
            ushort attributeIndexcount = 0;

            //현재 Attribute의 개수를 구함.
            wmHeader3.GetAttributeIndices(0, "WM/Picture", ref streamNumber, null, ref attributeIndexcount);
            if (attributeIndexcount > 0)
            {
                // As in SetAttribute, each pass re-queries the indices and works on the first one,
                // since every deletion shifts the later indices.
                for (int i = 0; i < attributeIndexcount; i++)
                {
                    ushort attributeIndices_tmp = 0;
                    wmHeader3.GetAttributeIndices(0, "WM/Picture", ref streamNumber, null, ref attributeIndices_tmp); //현재 Attribute의 Index 갯수 구함.
                    ushort[] attributeIndices = new ushort[attributeIndices_tmp];
                    wmHeader3.GetAttributeIndices(0, "WM/Picture", ref streamNumber, attributeIndices, ref attributeIndices_tmp); //현재 Attribute의 Index 갯수로 Array 선언후 Index 값 얻어냄.

                    String name = null;
                    byte[] value = null;
                    WMT_ATTR_DATATYPE type;
                    ushort nameSize = 0;
                    uint valueLength = 0;
                    wmHeader3.GetAttributeByIndexEx(0, attributeIndices[0], null, ref nameSize, out type, out streamNumber, null, ref valueLength);
                    name = new String('\0', nameSize - 1);
                    value = new byte[valueLength];
                    wmHeader3.GetAttributeByIndexEx(0, attributeIndices[0], name, ref nameSize, out type, out streamNumber, value, ref valueLength);

                    // 기존에 설정된 Attribute가 발류를 요구하는 Name인지를 체크함.
                    if (name.Equals("WM/Picture"))
                    {
                        #region Convert Attribute by Type
                        MemoryStream memStream = new MemoryStream(value);
                        BinaryReader binRead = new BinaryReader(memStream);

                        // Picture type
                        byte picId = binRead.ReadByte();
                        ID3_PictureType pictureType = (ID3_PictureType)picId;
                        #endregion

                        try
                        {
                            uint retValue = wmHeader3.DeleteAttribute(0, attributeIndices[0]);
                            // When deletion returns nonzero or throws, the list entry of that type
                            // is removed, so the next loop does not add a second copy next to the
                            // one still in the header.
                            if (retValue != 0)
                            {
                                RemoveArtworkImage(pictureType);
                            }
                        }
                        catch (Exception e)
                        {
                            RemoveArtworkImage(pictureType);
                            Console.WriteLine(e);
                        }
                    }
                }
            }

            foreach (WMA_ARTWORK artwork in artworkList)
            {
                if (artwork.imgBuffer != null)
                {
                    // Create picture structure
                    AlbumArt embeddedAlbumArt = new AlbumArt(artwork.imgBuffer);
                    // An entry whose buffer gives no AlbumArtImage is skipped, and so is never
                    // written.
                    if (embeddedAlbumArt.AlbumArtImage != null)
                    {
                        // The structure's text and image fields point to separate CoTaskMem
                        // blocks, and the struct itself is copied into a byte array, so valueToSet
                        // holds the addresses of those blocks.
                        WM_PICTURE wmPicture = new WM_PICTURE();
                        wmPicture.bPictureType = (byte)artwork.pictureType;
                        wmPicture.pwszMIMEType = Marshal.StringToCoTaskMemUni(embeddedAlbumArt.MimeType);
                        wmPicture.pwszDescription = Marshal.StringToCoTaskMemUni("");
                        wmPicture.dwDataLen = Convert.ToUInt32(artwork.imgBuffer.Length);
                        wmPicture.pbData = Marshal.AllocCoTaskMem(artwork.imgBuffer.Length);

                        Marshal.Copy(artwork.imgBuffer, 0, wmPicture.pbData, artwork.imgBuffer.Length);

                        // The byte length of the attribute value is the marshalled size of
                        // WM_PICTURE, not the size of the image.
                        int size = Marshal.SizeOf(wmPicture);
                        IntPtr ptrV = Marshal.AllocCoTaskMem(size);
                        Marshal.StructureToPtr(wmPicture, ptrV, false);

                        ushort streamNumber2 = 0;
                        byte[] valueToSet = new byte[size];
                        Marshal.Copy(ptrV, valueToSet, 0, size);

                        try
                        {
                            wmHeader3.AddAttribute(0, "WM/Picture", out streamNumber2, WMT_ATTR_DATATYPE.WMT_TYPE_BINARY, 0, valueToSet, (uint)size);
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                        }

                        // All four blocks are freed only after AddAttribute has returned,
                        // including when it threw, because valueToSet refers to them until then.
                        Marshal.FreeCoTaskMem(ptrV);
                        Marshal.FreeCoTaskMem(wmPicture.pwszMIMEType);
                        Marshal.FreeCoTaskMem(wmPicture.pwszDescription);
                        Marshal.FreeCoTaskMem(wmPicture.pbData);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Creates a Windows Media reader for a given rights mask and implements the reader and status
    /// callbacks with empty bodies; no playback or sample handling happens here.
    /// </summary>
    public class WMDRMInfo : IWMReaderCallback, IWMStatusCallback
    {
        #region WMCreateReader
        /// <summary>
        /// The HRESULT is returned as Int32, so failure codes test as negative.
        /// </summary>
        [DllImport("WMVCore.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall),
        PreserveSig]
        private static extern Int32 WMCreateReader(
                                   IntPtr pUnkReserved,
                                   WMT_RIGHTS dwRights,
			                     [MarshalAs(UnmanagedType.Interface)] 
			                       out IWMReader ppReader);
        #endregion
        
        public WMDRMInfo()
        {
        }

        /// <summary>
        /// Returns false when the HRESULT is negative; ppReader is whatever the native call
        /// returned.
        /// </summary>
        public bool CreateReader(WMT_RIGHTS rights, out IWMReader ppReader)
        {
            int hr = WMCreateReader(IntPtr.Zero, rights, out ppReader);
            
            if (hr < 0)
            {
                return false;
            }
            return true;
        }

        // Interface member : IWMReaderCallback
        public void Initialize(IWMReader reader)
        {
        }
        /// <summary>
        /// Status events are ignored.
        /// </summary>
        public void OnStatus(WMT_STATUS Status, IntPtr hr, WMT_ATTR_DATATYPE dwType, IntPtr pValue, IntPtr pvContext)
        {
        }

        // Interface member : IWMReaderOutCallback
        public uint OnSample(uint dwOutputNum, ulong cnsSampleTime, ulong cnsSampleDuration, uint dwFlags, INSSBuffer pSample, IntPtr pvContext)
        {
            // Every sample is ignored and 0 is reported back.
            return 0;
        }
    }
}
