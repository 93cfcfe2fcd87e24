/*
 * Collects playlist entries and writes each one out as an XML file, filling an SBUFile record that
 * points at the written file. AddNewPlayListFileInfo must create an entry first; AddPlayListInfo
 * then appends member paths to the entry with a matching name. GetSBUFileFromPlayList serializes
 * one entry's list into a temp folder. MusicFileListInfo and BnRProfileInfo are plain public-field
 * holders with no behavior.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kies.Common.Util;
using Kies.Common.MDG;
using System.Xml;
using System.Xml.Serialization;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class MusicFileListInfo
    {
        public string _FilePath;
        public string _PUOID;
    }



    public class MusicPlayListInfo
    {
        public List<String> _playlistInfoFilePath;
        public string _playlistFIleName;
        public string _playFilePath;
        public string _driveLetter;

        public MusicPlayListInfo()
        {
            if (_playlistInfoFilePath == null)
                _playlistInfoFilePath = new List<string>();
        }
    }

    public class PlayListManager
    {
        public List<MusicPlayListInfo> _musicPlaylistInfo;

        public PlayListManager()
        {
            _musicPlaylistInfo = new List<MusicPlayListInfo>();
        }

        /// <summary>
        /// Matches names case-insensitively and appends the entry's drive prefix plus filepath to
        /// the first match only; an unknown name is silently ignored.
        /// </summary>
        public void AddPlayListInfo(string filename, string filepath)
        {
            foreach (MusicPlayListInfo info in _musicPlaylistInfo)
            {
                if (info._playlistFIleName.ToLowerInvariant().CompareTo(filename.ToLowerInvariant()) == 0)
                {
                    info._playlistInfoFilePath.Add(info._driveLetter + filepath);
                    break;
                }
            }
        }

        public void AddNewPlayListFileInfo(string filename, string filePath)
        {

            MusicPlayListInfo playlistInfo = new MusicPlayListInfo();
            playlistInfo._playlistFIleName = filename;
            // For "C::\Music\a.xml", IndexOf returns 1, so the drive prefix is "C:" and the stored
            // path is "\Music\a.xml"; without "::", IndexOf is -1, giving an empty prefix and a
            // path missing its first character.
            string driveLetter = filePath.Substring(
                0,
                filePath.IndexOf("::") + 1);
            playlistInfo._driveLetter = driveLetter;
            playlistInfo._playFilePath = filePath.Substring(filePath.IndexOf("::") + 2);
            _musicPlaylistInfo.Add(playlistInfo);
        }

        /// <summary>
        /// Returns false for an index past the end or on any exception; fileCount is incremented
        /// only after a successful write, so it counts produced files.
        /// </summary>
        public bool GetSBUFileFromPlayList(int index, ref int fileCount, string tempPath, ref SBUFile file)
        {
            try
            {
                if (index >= _musicPlaylistInfo.Count)
                    return false;

                MusicPlayListInfo playlistinfo = _musicPlaylistInfo[index];

                string playlistFileName = playlistinfo._playFilePath.Substring(playlistinfo._playFilePath.LastIndexOf("\\") + 1);
                string playlistPath = tempPath + "\\" + playlistinfo._playFilePath;

                // Collapses doubled backslashes, e.g. tempPath "T" joined with "\Music\a.xml"
                // gives "T\\Music\a.xml", which becomes "T\Music\a.xml".
                playlistPath = playlistPath.Replace(@"\\", @"\");

                if (!Directory.Exists(Path.GetDirectoryName(playlistPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(playlistPath));

                // Writes the member path list in XmlSerializer's standard List<string> format,
                // overwriting any existing file at that path.
                System.Xml.Serialization.XmlSerializer xs = new XmlSerializer(typeof(List<string>));

                using (StreamWriter wr = new StreamWriter(playlistPath))
                {
                    xs.Serialize(wr, playlistinfo._playlistInfoFilePath);

                    wr.Close();
                }

                // The caller's SBUFile is filled through ref, using the current fileCount as its
                // index and marking it as an internal-storage playlist.
                file.m_index = fileCount;
                file.m_dataItem.strFilepath = playlistPath;
                file.m_field.orginalPath = playlistinfo. _playFilePath;
                file.m_field.savePath = playlistPath;
                file.m_field.efileType = FILETYPE.PLAYLIST;
                file.m_field.eStorage = STORAGETYPE.INTERNAL;

               fileCount++;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetPlayListFileCount()
        {
            return _musicPlaylistInfo.Count;
        }
    } 

    /// <summary>
    /// Public-field data holder with no logic of its own.
    /// </summary>
    public class BnRProfileInfo
    {
        public string Contents;
        public string type;
        public string version;
        public string supportversion;
        public string detail;

        public string FolderName;
        public string FileName;
        public string[] FileExt;
        public List<string> TargetPaths;

        public string RestoreMetaData;
        public string ExcludePath;
        public Kies.Interface.Device.BackupRestoreItem contentValue;
        public string RestoreReboot;
        public string SupportMultiLocalCalendar;
        public string SupportTodoGroup;

        public ulong FileSize;
    }
}
