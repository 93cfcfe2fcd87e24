/*
 * Builds summary information for a BlackBerry backup archive. The constructor opens the file
 * through BlackBerryInterface, which loads the shared static parser, and records the backup type.
 * GetBackupInfo later reads category counts from that parser. Before counting, the same path is
 * opened as a zip archive and the start of Databases/1.dat is compared with a fixed header text. A
 * mismatch or a missing entry is treated as encrypted, and GetBackupInfo stops early with status
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Security.Cryptography;

using Kies.Plugin.MDGLib.CommonForMDG;
using Kies.Interface.Util;

using System.IO;
using ZipStore;
using Kies.Interface;


namespace Kies.Plugin.MDGLib
{
    public class BlackBerryManager : MDGCommonManager
    {
        /// <summary>
        /// Init runs before the backup type is stored, and the open result is not checked, so the
        /// object is built even if the file failed to open.
        /// </summary>
        public BlackBerryManager(BackupType backupType, String filePath)
        {
            Init(filePath);
            _backUpType = backupType;
        }
        /// <summary>
        /// Returns true whatever OpenBBBFile reports.
        /// </summary>
        private bool Init(String filePath)
        {
            KiesLogger.Log("[MDG] BlackBerryManager Init start");
            BlackBerryInterface.OpenBBBFile(filePath);

            KiesLogger.Log("[MDG] BlackBerryManager Init End");
            return true;
        }


        /// <summary>
        /// For an encrypted archive, returns 1 with backupInfo only constructed and never
        /// initialised. Otherwise it returns CheckMediaFileInfo's value (0) with counts from the
        /// parser opened in the constructor.
        /// </summary>
        public override Int32 GetBackupInfo(String backupFolder, out BackupInfoApple_Import backupInfo)
        {
            BackupInfoApple_Import _backupInfo = new BackupInfoApple_Import();



            // backupFolder is opened as a zip file path, so it must name the archive itself rather
            // than a directory.
            if (CheckBackupfileEncrypton(backupFolder) == true)
            {
                backupInfo = _backupInfo;
                return 1;
            }
            _backupInfo.Init();

            _backupInfo._phonebookCount = BlackBerryInterface.GetPhonebookCount();

            _backupInfo._calendarCount = BlackBerryInterface.GetCalendarCount();


            _backupInfo._sMSCount = BlackBerryInterface.GetSMSCount();
            _backupInfo._memoCount = BlackBerryInterface.GetMemoCount();



            // Every media count and size here comes from an interface call that returns 0, so
            // these fields end up zero.
            int _returnValue = (int)BlackBerryInterface.CheckMediaFileInfo();
            _backupInfo._backupMusicCount = BlackBerryInterface.GetAudioCount();
            _backupInfo._backupImageCount = BlackBerryInterface.GetImageCount();

            _backupInfo._backupVideoCount = BlackBerryInterface.GetVideoCount();


            _backupInfo._backupImageSize = BlackBerryInterface.GetImageSize();
            _backupInfo._backupMusicSize = BlackBerryInterface.GetAudioSize();
            _backupInfo._backupVideoSize = BlackBerryInterface.GetVideoSize();



            backupInfo = _backupInfo;


            return _returnValue;

        }

        /// <summary>
        /// Returns false only when Databases/1.dat exists and its first 37 bytes, read as ASCII,
        /// exactly equal strCheckEncription. A missing entry, a failed extraction or a shorter file
        /// leaves szPathofMetafile empty, and the result is true.
        /// </summary>
        public bool CheckBackupfileEncrypton(string backupFolder)
        {
            const string Metafile_Path = "Databases/1.dat";

            string szPathofMetafile = "";
            string strCheckEncription = "Inter@ctive Pager Backup/Restore File";

            bool bResult = true;

            ZipStorer _zipStorer = new ZipStorer();
            _zipStorer = ZipStorer.Open(backupFolder, FileAccess.Read);
            List<ZipStorer.ZipFileEntry> entries = _zipStorer.ReadCentralDir();


            foreach (ZipStorer.ZipFileEntry entry in entries)
            {
                // Names are compared exactly and case-sensitively, with forward slashes as stored
                // in the zip directory.
                if (entry.FilenameInZip == Metafile_Path)
                {
                    MemoryStream _outMS = new MemoryStream();
                    if (_zipStorer.ExtractFile(entry, _outMS))
                    {
                        using (MemoryStream _mestream = _outMS)
                        {

                            // Read back the metadata
                            BinaryReader _reader = new BinaryReader(_outMS);
                            _reader.BaseStream.Seek(0, SeekOrigin.Begin);


                            System.Text.Encoding utf = System.Text.Encoding.ASCII;
                            // 37 is the character count of strCheckEncription: "Inter@ctive" (11)
                            // plus " Pager" (6), " Backup/Restore" (15) and " File" (5). This
                            // allows a full-string comparison.
                            byte[] _data = _reader.ReadBytes(37);

                            if (_data.Length > 0)
                            {
                                szPathofMetafile = utf.GetString(_data);
                            }
                        }
                    }
                    _outMS.Close();
                    // Only the first entry with the metafile name is examined.
                    break;
                }
            }

            if (szPathofMetafile == strCheckEncription)
            {
                bResult = false;
            }
            else
            {
                bResult = true;
            }
            _zipStorer.Close();

            return bResult;


        }

    }


}//namespace MDGLib
