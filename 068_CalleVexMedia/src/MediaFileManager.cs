/*
 * Reads and writes metadata for music, video and photo files. It picks a per-format reader or
 * writer from the media type FileFormat detects, then adds derived flags such as read-only, lyrics
 * presence and a device-drive state. GetMusicInfo is the hub: the album-art and DRM queries run it
 * in full and read one field of the result. Writes go through SetMusicInfo, which lifts the
 * read-only attribute first and restores it afterwards. It then logs the change for MTP sync when
 * the file has a database row. The rest are play-time and file-size formatters, raw reads that go
 * through the DRM manager for forward-locked files, and a mapping from ID3 genre names to entries
 * of the effecter's genre list.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using Un4seen.Bass;

using MetaData = CalleVex.Media.MetaData;
using Play = CalleVex.Media.Play;
using DRM = CalleVex.Media.DRM;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;
using CalleVex.Common.VideoConverter;
using CalleVex.Common;
using CalleVex.Common.Util;

namespace CalleVex.Media
{
    /// <summary>
    /// Holds no per-instance state; the only shared data is the static lyrics reader, so the
    /// Instance singleton and freshly constructed managers behave alike.
    /// </summary>
    public class MediaFileManager
    {
        /// <summary>
        /// Shared by every GetMusicInfo call, and consulted only when the registry reports the
        /// lyrics service as available.
        /// </summary>
        public static MetaData.Lyrics _lyricsInstance = new MetaData.Lyrics();

        //=========================================
        // Music Meta Tag
        //=========================================
        public MediaFileManager() { }

        /// <summary>
        /// The instance that the contents manager shares.
        /// </summary>
        public static readonly MediaFileManager Instance = new MediaFileManager();

        /// <summary>
        /// Fills musicInfo in place and returns the format reader's success flag. An empty or
        /// missing path, an ASF file that ends up marked protected, or a non-DRM file with zero
        /// play length returns false early. Unrecognised formats skip the reader but still pass
        /// through the steps below and end with false.
        /// </summary>
        public bool GetMusicInfo(ref MusicInfo musicInfo)
        {
            if(musicInfo.FilePath.Length == 0)
            {
                return false;
            }

            if(!File.Exists(musicInfo.FilePath))
            {
                return false;
            }

            // The media type comes from FileFormat, not from musicInfo, and is written back as
            // both an int and a display name before any reader runs.
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(musicInfo.FilePath);

            musicInfo.MediaType = (int)mediaType;
            musicInfo.MediaTypeName = FileFormat.Instance.GetMediaTypeString(mediaType);
            
            bool fileInfoRetrieveSuccess = false;
            switch (mediaType)
            {
                case EMediaType.MT_AUDIO_MP3:
                    MetaData.MP3FileInfo tmpMp3Mgr = new MetaData.MP3FileInfo();
                    fileInfoRetrieveSuccess = tmpMp3Mgr.GetFileInfo(ref musicInfo);
                    // The MP3 reader is released with DisposeComObject right after use; the other
                    // readers here get no such call.
                    tmpMp3Mgr.DisposeComObject();
                    break;

                case EMediaType.MT_AUDIO_OGG:
                    MetaData.OGGFileInfo tmpOggMgr = new MetaData.OGGFileInfo();
                    fileInfoRetrieveSuccess = tmpOggMgr.GetFileInfo(ref musicInfo);
                    break;

                case EMediaType.MT_AUDIO_WMA:
                case EMediaType.MT_AUDIO_ASF:
                    MetaData.WMAFileInfo tmpWmaMgr = new MetaData.WMAFileInfo();
                    fileInfoRetrieveSuccess = tmpWmaMgr.GetFileInfo(ref musicInfo);

                    // Reads musicInfo.MediaType after the reader has run, not the local mediaType,
                    // which is only the plain WMA or ASF value; a match returns false at once and
                    // skips every later step.
                    if(fileInfoRetrieveSuccess && musicInfo.MediaType == (int)EMediaType.MT_AUDIO_ASF_PROTECTED)
                    {
                        // asf-drm는 빠꾸.
                        return false;
                    }
                    break;

                case EMediaType.MT_AUDIO_M4A:
                    MetaData.M4AFileInfo tmpM4aMgr = new MetaData.M4AFileInfo();
                    fileInfoRetrieveSuccess = tmpM4aMgr.GetFileInfo(ref musicInfo);
                    break;

                case EMediaType.MT_AUDIO_FLC:
                    MetaData.FlacFileInfo tmpFlcMgr = new MetaData.FlacFileInfo();
                    fileInfoRetrieveSuccess = tmpFlcMgr.GetFileInfo(ref musicInfo);
                    break;

                case EMediaType.MT_AUDIO_RINGTONE:
                    MetaData.MelodyFileInfo tmpMelodyMgr = new MetaData.MelodyFileInfo();
                    fileInfoRetrieveSuccess = tmpMelodyMgr.GetFileInfo(ref musicInfo);
                    break;

                case EMediaType.MT_AUDIO_WAV:
                case EMediaType.MT_AUDIO_CDA:
                    // WAV and CDA have no tag reader: success is assumed and only the length comes
                    // from BassManager, so a zero length still fails the check below unless
                    // MediaProperty is 1 or more.
                    fileInfoRetrieveSuccess = true;
                    musicInfo.PlayLength = Play.BassManager.Instance.GetMusicLength(musicInfo.FilePath);
                    break;

                default:
                    break;
            }


            // LastIndexOf returns -1 when FileName has no dot, and the whole FileName is then used
            // as the title.
            if(String.IsNullOrEmpty(musicInfo.Title))
            {
                // Retreieve filename
                int dotIndex = musicInfo.FileName.LastIndexOf('.');
                // Only runs when no reader supplied a title; e.g. FileName "track.01.mp3" gives
                // "track.01", cutting at the last dot only.
                musicInfo.Title = dotIndex < 0 ? musicInfo.FileName : musicInfo.FileName.Substring(0, dotIndex);
            }

            // A MediaProperty of 1 or more keeps even a zero-length file; the check runs after the
            // title fallback, so a rejected file still has its Title set.
            if((musicInfo.MediaProperty < 1) && musicInfo.PlayLength == 0)
            {
                // if the drm type is free and it doesn't have duration, then its NOT a music.
                return false;
            }

            // With the service on, lyrics presence comes from the shared lyrics reader by path;
            // otherwise it only reflects whether a reader filled the Lyrics text.
            if (CalleVex.Common.Util.RegistryManager.IsLyricsServiceAvailable())
            {
                musicInfo.HasLyrics = _lyricsInstance.HasLyrics(musicInfo.FilePath);
            }
            else
            {
                musicInfo.HasLyrics = !String.IsNullOrEmpty(musicInfo.Lyrics);
            }

            // Files with MediaProperty 1 or more become read-only, as does every format other than
            // MP3, OGG and WMA, the three that SetMusicInfo can write. IsReadOnly is never set to
            // false here, so a value already true stays true.
            if(musicInfo.MediaProperty >= 1)
            {
                musicInfo.IsReadOnly = true;
            }

            if(musicInfo.MediaType != (int)EMediaType.MT_AUDIO_MP3 && 
               musicInfo.MediaType != (int)EMediaType.MT_AUDIO_OGG && 
               musicInfo.MediaType != (int)EMediaType.MT_AUDIO_WMA)
            {
                musicInfo.IsReadOnly = true;
            }

            // Change id3 genre to Quavilor Genre string
            musicInfo.Genre = ConvertID3GenreToQuavilorGenre(musicInfo.Genre);

            // Marks files on a connected device's drive. For each device with a connection, the
            // first connection's ENTIREDRIVE registry string is scanned one character at a time
            // against the path's first character. E.g. ENTIREDRIVE "EF" and path "F:\a.mp3" match
            // on 'F' and set FileStateValue to 4. The comparison is case-sensitive, break leaves
            // only the character loop, and the same block appears in GetVideoInfo and
            // GetPhotoInfo.
            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (null != deviceManagement && deviceManagement.DeviceList.Count > 0)
            {
                foreach (IDevice device in deviceManagement.DeviceList)
                {
                    if (device.DeviceConnectionList.Count > 0)
                    {
                        string strKeyPath = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);

                        string entireDrive = RegistryManager.GetData(strKeyPath, "ENTIREDRIVE");

                        for (int i = 0; i < entireDrive.Length; i++)
                        {
                            if (entireDrive.Substring(i, 1).Equals(musicInfo.FilePath.Substring(0, 1)))
                            {
                                musicInfo.FileStateValue = 4; // CONSTANT
                                break;
                            }
                        }
                    }
                }
            }

            // Once the early checks pass, the reader's flag alone decides the result; the lyrics,
            // read-only, genre and drive steps never change it.
            return fileInfoRetrieveSuccess;
        }

        /// <summary>
        /// Runs the whole GetMusicInfo pass, including the device scan and genre mapping, just to
        /// read AlbumArtBuffer; any failure there, e.g. a zero-length non-DRM file, yields null.
        /// </summary>
        public byte[] GetMusicAlbumArt(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                return null;
            }

            MusicInfo musicInfo = new MusicInfo(filePath);
            if (GetMusicInfo(ref musicInfo))
            {
                return musicInfo.AlbumArtBuffer;
            }

            return null;
        }

        /// <summary>
        /// True only for MediaProperty exactly 1 on a successful read; values above 1, which
        /// GetMusicInfo also treats as read-only, give false, as does any failed read.
        /// </summary>
        public bool IsDRMProtected(string filePath)
        {
            if(filePath.Length == 0)
            {
                return false;
            }

            MusicInfo musicInfo = new MusicInfo(filePath);
            if(GetMusicInfo(ref musicInfo))
            {
                if(musicInfo.MediaProperty == 1)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Clears the read-only attribute if set and reports through wasReadOnly whether it was, so
        /// the caller can restore it with SetReadOnly after writing. wasReadOnly is reset to false
        /// first so a caller's stale true never survives.
        /// </summary>
        public bool UnsetReadOnly(string filePath, ref bool wasReadOnly)
        {
            wasReadOnly = false;
            FileInfo fileInfo = new FileInfo(filePath);

            if(null == fileInfo)
            {
                return false;
            }

            if(fileInfo.IsReadOnly)
            {
                wasReadOnly = true;
                fileInfo.IsReadOnly = false;
            }

            return true;
        }

        /// <summary>
        /// Sets the attribute unconditionally; SetMusicInfo calls it only when UnsetReadOnly had
        /// found the file read-only.
        /// </summary>
        public bool SetReadOnly(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);

            if (null == fileInfo)
            {
                return false;
            }

            fileInfo.IsReadOnly = true;

            return true;
        }

        /// <summary>
        /// Default write: tags only, no album art or lyrics, with the read-only attribute lifted
        /// around the write.
        /// </summary>
        public bool SetMusicInfo(MusicInfo musicInfo)
        {
            return SetMusicInfo(musicInfo, false, false, true);
        }

        /// <summary>
        /// Writes the tags with the format's writer between lifting and restoring the read-only
        /// attribute, then records a sync change log on success. Only MP3, OGG and WMA have
        /// writers; any other type leaves bRet false, though the attribute is still restored. With
        /// isForceUnsetReadOnly false nothing touches the attribute, so a read-only file reaches
        /// the writer as is.
        /// </summary>
        public bool SetMusicInfo(MusicInfo musicInfo, bool updateAlbumArt, bool updateLyrics, bool isForceUnsetReadOnly)
        {
            bool readOnly = false;

            if (musicInfo.FilePath.Length == 0)
            {
                return false;
            }

            // Clearing the attribute comes before the type lookup and the write; if it fails the
            // method returns before touching the file.
            if (isForceUnsetReadOnly && !UnsetReadOnly(musicInfo.FilePath, ref readOnly))
            {
                return false;
            }

            // The type is detected from the path again here, independent of musicInfo.MediaType.
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(musicInfo.FilePath);
            bool bRet = false;

            switch (mediaType)
            {
                case EMediaType.MT_AUDIO_MP3:
                    MetaData.MP3FileInfo tmpMp3Mgr = new MetaData.MP3FileInfo();
                    // The writers take updateLyrics before updateAlbumArt, the reverse of this
                    // method's parameter order; the OGG writer gets no album-art flag.
                    bRet = tmpMp3Mgr.SetFileInfo(musicInfo, updateLyrics, updateAlbumArt);
                    tmpMp3Mgr.DisposeComObject();

                    break;

                case EMediaType.MT_AUDIO_OGG:
                    MetaData.OGGFileInfo tmpOggMgr = new MetaData.OGGFileInfo();
                    bRet = tmpOggMgr.SetFileInfo(musicInfo, updateLyrics);

                    break;

                case EMediaType.MT_AUDIO_WMA:
                    MetaData.WMAFileInfo tmpWmaMgr = new MetaData.WMAFileInfo();
                    bRet = tmpWmaMgr.SetFileInfo(musicInfo, updateLyrics, updateAlbumArt);
                    break;
            }

            // Restoring happens whatever the write's outcome and before the change log, so the
            // file ends in its original attribute state.
            if (isForceUnsetReadOnly)
            {
                if(readOnly)
                {
                    SetReadOnly(musicInfo.FilePath);
                }
            }

            // Only a successful write is logged. The file's NID is found in the music table using
            // its path as the row key and passed to InsertLocalChangeLog as a MUSIC_INFO update,
            // with -1 as the first argument. Any exception, such as a missing row or a non-numeric
            // NID, is swallowed and leaves bRet as it was.
            if(bRet)
            {
                try
                {
                    int nID;

                    nID = Int32.Parse(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic)
                            .Rows.Find(musicInfo.FilePath)["NID"].ToString());
                    MTPSyncDB.Instance.InsertLocalChangeLog(-1, nID, MTPSyncDB.SyncContentType.MUSIC_INFO, MTPSyncDB.ChangeLogType.Update);
                }
                catch (Exception)
                {
                    // FilePath가 DB에 존재하지 않는 경우, 이미 파일이 MTP에 의해 변경 되었다는 것을 의미 하기 때문에 log를 남기지 않는다.
                }
            }

            return bRet;
        }

        /// <summary>
        /// Same as the four-argument form with the read-only attribute always lifted around the
        /// write.
        /// </summary>
        public bool SetMusicInfo(MusicInfo musicInfo, bool updateAlbumArt, bool updateLyrics)
        {
            return SetMusicInfo(musicInfo, updateAlbumArt, updateLyrics, true);
        }
        //=========================================
        // Video retriever
        //=========================================
        /// <summary>
        /// Reads a video's details for display only; the file is not added to the contents manager.
        /// </summary>
        public bool GetVideoInfo(ref VideoInfo videoInfo)
        {
            return GetVideoInfo(ref videoInfo, false);
        }

        /// <summary>
        /// Sets the DRM flags and device-drive state first, then lets VideoFileInfo fill the rest;
        /// addContentsManager is only passed through to that reader.
        /// </summary>
        public bool GetVideoInfo(ref VideoInfo videoInfo, bool addContentsManager)
        {
            if (videoInfo.FilePath.Length == 0)
            {
                return false;
            }

            // The media type is stored before the DRM check; DRMManager reads the DRM type
            // separately from the same path.
            videoInfo.MediaType = (int)FileFormat.Instance.RetrieveFileMediaType(videoInfo.FilePath);

            // checking storage
            DRM.DRMManager drmManager = new DRM.DRMManager();

            // Only secure and forward-lock DRM types count as protected: they make the video
            // read-only, set the protect property and mark the license expired when none exists
            // for the file. Every other DRM type clears both flags, overwriting any values the
            // caller passed in.
            int drmType = drmManager.GetDRMType(videoInfo.FilePath);
            if (drmType == (int)DRM.EDrmType.DRM_TYPE_SECURE || 
                drmType == (int)DRM.EDrmType.DRM_TYPE_FORWARD_LOCK)
            {
                videoInfo.IsReadOnly = true;
                videoInfo.MediaProperty = (int)DRM.EDrmProperty.DRM_PROPERTY_PROTECT;

                if (!drmManager.IsLicenseExist(videoInfo.FilePath))
                {
                    videoInfo.IsLicenseExpired = true;
                }
                else
                {
                    videoInfo.IsLicenseExpired = false;
                }
            }
            else
            {
                videoInfo.IsReadOnly = false;
                videoInfo.IsLicenseExpired = false;
            }

            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (null != deviceManagement && deviceManagement.DeviceList.Count > 0)
            {
                foreach(IDevice device in deviceManagement.DeviceList)
                {
                    if (device.DeviceConnectionList.Count > 0)
                    {
                        string strKeyPath = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);

                        string entireDrive = RegistryManager.GetData(strKeyPath, "ENTIREDRIVE");

                        for (int i = 0; i < entireDrive.Length; i++)
                        {
                            if (entireDrive.Substring(i, 1).Equals(videoInfo.FilePath.Substring(0, 1)))
                            {
                                videoInfo.FileStateValue = 4; // CONSTANT
                                break;
                            }
                        }
                    }
                }
            }

            MetaData.VideoFileInfo tmpVideoMgr = new MetaData.VideoFileInfo();
            // On reader failure the two DRM flags set above decide: a protected file without a
            // license still returns true, any other failure returns false.
            if (!tmpVideoMgr.GetFileInfo(ref videoInfo, addContentsManager))
            {
                if (videoInfo.IsReadOnly && videoInfo.IsLicenseExpired)
                {
                    // if it's drm file and license expired, we have to store this file into contents manager
                    return true;
                }

                return false;
            }

            return true;
        }
        //=========================================
        // Picture retriever
        //=========================================
        public bool GetPhotoInfo(ref PhotoInfo photoInfo)
        {
            // Same shape as the video path without DRM: media type, device-drive state, then
            // PhotoFileInfo's result returned as is.
            if (photoInfo.FilePath.Length == 0)
            {
                return false;
            }

            photoInfo.MediaType = (int)FileFormat.Instance.RetrieveFileMediaType(photoInfo.FilePath);

            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            if (null != deviceManagement && deviceManagement.DeviceList.Count > 0)
            {
                foreach (IDevice device in deviceManagement.DeviceList)
                {
                    if (device.DeviceConnectionList.Count > 0)
                    {
                        string strKeyPath = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[0].DeviceConnectionID);

                        string entireDrive = RegistryManager.GetData(strKeyPath, "ENTIREDRIVE");

                        for (int i = 0; i < entireDrive.Length; i++)
                        {
                            if (entireDrive.Substring(i, 1).Equals(photoInfo.FilePath.Substring(0, 1)))
                            {
                                photoInfo.FileStateValue = 4; // CONSTANT
                                break;
                            }
                        }
                    }
                }
            }

            MetaData.PhotoFileInfo tmpPhotoMgr = new MetaData.PhotoFileInfo();
            return tmpPhotoMgr.GetFileInfo(ref photoInfo);
        }

        //=========================================
        // File meta retriever
        //=========================================
        
        public string GetExifData(string filePath)
        {
            // Compares the lowercased extension, so ".JPG" passes, while ".jpeg" or a path with no
            // extension (empty extension) returns null without opening the file.
            if (!Path.GetExtension(filePath).ToLower().Equals(".jpg"))
            {
                // not jpg (may .jpeg or *.jpg extenstion)
                return null;
            }

            MetaData.PhotoFileInfo tmpPhotoMgr = new MetaData.PhotoFileInfo();
            return tmpPhotoMgr.GetExifData(filePath);
        }

        /// <summary>
        /// Extended form: exifStr and locationStr are assigned only when GetExifDataEx succeeds, so
        /// on false they keep the caller's values.
        /// </summary>
        public bool GetExifData(string filePath, ref string exifStr, ref string locationStr)
        {
            if (!Path.GetExtension(filePath).ToLower().Equals(".jpg"))
            {
                // not jpg (may .jpeg or *.jpg extenstion)
                return false;
            }

            MetaData.PhotoFileInfo tmpPhotoMgr = new MetaData.PhotoFileInfo();
            if (tmpPhotoMgr.GetExifDataEx(filePath))
            {
                exifStr = tmpPhotoMgr.ExifString;
                locationStr = tmpPhotoMgr.LocationString;
                return true;
            }

            return false;
        }

        //=========================================
        // Album Art Update
        //=========================================
        public bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            // Only MP3 and WMA accept album art; any other type returns false before a writer is
            // made. The result then depends on the format alone: true once the matching
            // UpdateAlbumArt has been called.
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);

            if (mediaType != EMediaType.MT_AUDIO_MP3 &&
                mediaType != EMediaType.MT_AUDIO_WMA)
            {
                return false;
            }

            switch (mediaType)
            {
                case EMediaType.MT_AUDIO_MP3:
                    MetaData.MP3FileInfo tmpMp3Mgr = new MetaData.MP3FileInfo();
                    tmpMp3Mgr.UpdateAlbumArt(filePath, imgBuffer, pictureType);
                    tmpMp3Mgr.DisposeComObject();
                    break;

                case EMediaType.MT_AUDIO_WMA:
                    MetaData.WMAFileInfo tmpWmaMgr = new MetaData.WMAFileInfo();
                    tmpWmaMgr.UpdateAlbumArt(filePath, imgBuffer, pictureType);
                    break;
            }

            return true;
        }

        //============================
        // Misc
        //============================
        public string GetPlayTimeToString(UInt64 playTime)
        {
            string strPlayTime;

            // Hours appear only from 3600 seconds up and are not zero-padded: 3725 gives 1:02:05
            // (3725/3600 = 1, 125/60 = 2, 3725%60 = 5), while 125 gives 02:05.
            if (playTime >= 3600) strPlayTime = (string.Format("{0}:{1:00}:{2:00}", playTime / 3600, (playTime - (playTime / 3600) * 3600) / 60, playTime % 60));
            else strPlayTime = (string.Format("{0:00}:{1:00}", playTime / 60, playTime % 60));

            return strPlayTime;
        }

        /// <summary>
        /// Divides by 1024, or by 1024*1024 when unit is exactly "MB" (any other string counts as
        /// KB), and returns the whole-number quotient with commas every three digits and no unit.
        /// E.g. 1536000 with "KB" gives 1536000/1024 = 1500, shown as "1,500"; 2000 with "KB"
        /// truncates to "1"; 0 gives "0".
        /// </summary>
        public string GetFileSizeToString(UInt64 nFileSize, string unit)
        {
            string strFileSize = null;
            UInt64 quotient = 1024;
            if (unit.CompareTo("MB") == 0)
            {
                quotient = 1024 * 1024;
            }

            UInt64 nDecimal = 0;

            if (nFileSize > 0)
            {
                if (nFileSize % quotient == 0)
                {
                    double tmpFileSize = nFileSize / quotient;

                    if (tmpFileSize.Equals((int)(nFileSize / quotient)))
                    {
                        nDecimal = 0;
                    }
                    else
                    {
                        nDecimal = 1;
                    }
                }
                else
                {
                    nDecimal = 0;
                }
            }

            string tmpFileSize2 = string.Format("{0}", nFileSize / quotient + nDecimal);

            // Builds the string from the rightmost digit, prepending a comma after every third
            // digit unless it was the last: "1500" grows as "0", "00", ",500", "1,500".
            for (int i = 0; i < tmpFileSize2.Length; i++)
            {
                strFileSize = tmpFileSize2.Substring(tmpFileSize2.Length - i - 1, 1) + strFileSize;

                if ((i + 1) % 3 == 0 && i < (tmpFileSize2.Length - 1))
                {
                    strFileSize = "," + strFileSize;
                }
            }

            return strFileSize;
        }

        /// <summary>
        /// The input is treated as a byte count and scaled to MB or KB only when strictly above one
        /// unit, so exactly 1048576 gives "1024 KB" and exactly 1024 gives "1024 B". Up to two
        /// decimals are shown, e.g. 1572864 becomes "1.5 MB".
        /// </summary>
        public string FileSizeParser(float mbSize)
        {
            if (((mbSize) / 1048576.0f) > 1.0f)
                return String.Format("{0:0.##} MB", (mbSize) / 1048576.0f);
            else if (((mbSize) / 1024f) > 1.0f)
            {
                return string.Format("{0:0.##} KB", (mbSize) / 1024f);
            }
            else
                return String.Format("{0:0.##} B", (mbSize));
        }

        /// <summary>
        /// Forward-locked files report their size through the DRM manager, opened and closed around
        /// the query; all others use the on-disk length from FileInfo.
        /// </summary>
        public long GetFileLength(string filePath)
        {
            DRM.DRMManager drmManager = new DRM.DRMManager();
            int drmType = drmManager.GetDRMType(filePath);

            if (drmType == (int)DRM.EDrmType.DRM_TYPE_FORWARD_LOCK)
            {
                drmManager.Open(filePath);
                long fileSize = drmManager.GetLength();
                drmManager.Close();
                return fileSize;
            }
            else
            {
                FileInfo fileInfo = new FileInfo(filePath);
                return fileInfo.Length;
            }
        }

        /// <summary>
        /// Fills the caller's buffer with up to fileSize bytes, so it must hold at least that many.
        /// Forward-locked files go through the DRM manager and all others through a FileStream, the
        /// same two routes GetFileLength uses. Only a negative read count returns false, so a short
        /// read still reports success.
        /// </summary>
        public bool GetRawData(string filePath, byte[] buffer, long fileSize)
        {
            DRM.DRMManager drmManager = new DRM.DRMManager();
            int drmType = drmManager.GetDRMType(filePath);

            int readData = 0;
            if (drmType == (int)DRM.EDrmType.DRM_TYPE_FORWARD_LOCK)
            {
                drmManager.Open(filePath);
                readData = drmManager.Read(buffer, (int)fileSize);
                drmManager.Close();
            }
            else
            {
                // FileShare.ReadWrite lets the file be read while another handle has it open for
                // writing.
                FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                readData = fileStream.Read(buffer, 0, (int)fileSize);
                fileStream.Close();
            }

            if (readData < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Normalises the tag by lowercasing, trimming and dropping spaces before matching, so
        /// "Classic Rock" becomes "classicrock" and maps to entry 23. Hyphens stay, so "Hip Hop"
        /// falls to the default while "Hip-Hop" maps to 21. Null is treated as empty and, like any
        /// unknown name, returns entry 25. Entries 0, 3 and 13 of GenreList are never returned
        /// here.
        /// </summary>
        public string ConvertID3GenreToQuavilorGenre(string id3Genre)
        {
            if (null == id3Genre)
            {
                id3Genre = "";
            }

            id3Genre = id3Genre.ToLower().Trim().Replace(" ", null);
            switch (id3Genre)
            {
                case "grunge":
                case "industrial":
                case "alternative":
                case "alternrock":
                case "darkwave":
                case "dream":
                case "newwave":
                case "lo-fi":
                case "slowrock":
                case "indie":
                case "britpop":
                    return Play.DNSe30Effecter.GenreList[1];

                case "blues":
                    return Play.DNSe30Effecter.GenreList[2];

                case "classical":
                case "opera":
                case "chambermusic":
                case "sonata":
                case "symphony":
                    return Play.DNSe30Effecter.GenreList[4];

                case "pranks":
                case "comedy":
                case "humour":
                case "satire":
                case "speech":
                    return Play.DNSe30Effecter.GenreList[5];

                case "country":
                case "bluegrass":
                    return Play.DNSe30Effecter.GenreList[6];

                case "dance":
                case "disco":
                case "techno":
                case "euro-techno":
                case "acid":
                case "eurodance":
                case "jungle":
                case "rave":
                case "acidjazz":
                case "club":
                case "freestyle":
                case "dancehall":
                case "club-house":
                    return Play.DNSe30Effecter.GenreList[7];

                case "instrumentalpop":
                case "polka":
                case "easylistening":
                    return Play.DNSe30Effecter.GenreList[8];

                case "trip-hop":
                case "bass":
                case "techno-industrial":
                case "electronic":
                case "drum&bass":
                case "terror":
                    return Play.DNSe30Effecter.GenreList[9];

                case "folk":
                case "nationalfolk":
                    return Play.DNSe30Effecter.GenreList[10];

                case "gospel":
                case "christianrap":
                case "christiangangstarap":
                case "contemporarychristian":
                case "christianrock":
                    return Play.DNSe30Effecter.GenreList[11];

                case "house":
                case "tribal":
                case "euro-house":
                    return Play.DNSe30Effecter.GenreList[12];

                case "jazz":
                case "jazz+funk":
                case "fusion":
                case "swing":
                case "bebob":
                case "bigband":
                case "ballad":
                    return Play.DNSe30Effecter.GenreList[14];

                case "latin":
                case "tango":
                case "samba":
                case "merengue":
                case "salsa":
                    return Play.DNSe30Effecter.GenreList[15];

                case "oldies":
                case "other":
                case "instrumental":
                case "game":
                case "soundclip":
                case "noise":
                case "cult":
                case "showtunes":
                case "trailer":
                case "fastfusion":
                case "revival":
                case "avantgarde":
                case "acoustic":
                case "bootybass":
                case "primus":
                case "porngroove":
                case "duet":
                case "drumsolo":
                case "crossover":
                    return Play.DNSe30Effecter.GenreList[16];

                case "soundtrack":
                case "anime":
                    return Play.DNSe30Effecter.GenreList[17];

                case "newage":
                case "ambient":
                case "space":
                case "meditative":
                    return Play.DNSe30Effecter.GenreList[18];

                case "pop":
                case "pop-folk":
                case "top40":
                case "pop/funk":
                case "slowjam":
                case "powerballad":
                case "jpop":
                case "synthpop":
                    return Play.DNSe30Effecter.GenreList[19];

                case "funk":
                case "r&b":
                case "soul":
                case "retro":
                case "rhythmicsoul":
                    return Play.DNSe30Effecter.GenreList[20];

                case "hip-hop":
                case "rap":
                case "gangsta":
                    return Play.DNSe30Effecter.GenreList[21];

                case "reggae":
                case "ska":
                    return Play.DNSe30Effecter.GenreList[22];

                case "classicrock":
                case "metal":
                case "rock":
                case "deathmetal":
                case "punk":
                case "instrumentalrock":
                case "gothic":
                case "southernrock":
                case "psychadelic":
                case "acidpunk":
                case "rock&roll":
                case "hardrock":
                case "folk-rock":
                case "gothicrock":
                case "progressiverock":
                case "psychedelicrock":
                case "symphonicrock":
                case "punkrock":
                case "hardcore":
                case "negerpunk":
                case "polskpunk":
                case "beat":
                case "heavymetal":
                case "blackmetal":
                case "thrashmetal":
                    return Play.DNSe30Effecter.GenreList[23];

                case "trance":
                case "goa":
                    return Play.DNSe30Effecter.GenreList[24];

                case "vocal":
                case "cabaret":
                case "musical":
                case "chorus":
                case "acapella":
                    return Play.DNSe30Effecter.GenreList[26];

                case "ethnic":
                case "nativeamerican":
                case "celtic":
                case "chanson":
                case "folklore":
                    return Play.DNSe30Effecter.GenreList[27];

                default:
                    return Play.DNSe30Effecter.GenreList[25];
            }
        }
    }
}
